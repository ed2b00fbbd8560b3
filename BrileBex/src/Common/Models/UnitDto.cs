/*
 * Carries a unit's organisation number and its name.
 */
namespace BrileBex.Common.Models
{
    public class UnitDto
    {
        public long OrgNbr { get; set; }
        public string UnitName { get; set; }
    }
}
