/*
 * Carries a clean priority code with its description text.
 */
namespace BrileBex.Common.Models
{
    public class CleanPriorityDto
    {
        public string CleanPriorityCd { get; set; }
        public string Descript { get; set; }
    }
}
