/*
 * Carries a bed's location number and its display id.
 */
namespace BrileBex.Common.Models
{
    public class BedDto
    {
        public long LocnNbr { get; set; }
        public string BedDisplayId { get; set; }
    }
}
