/*
 * Carries a clean type code with its description text.
 */
namespace BrileBex.Common.Models
{
    public class CleanTypeDto
    {
        public string CleanTypCd { get; set; }
        public string Descript { get; set; }
    }
}
