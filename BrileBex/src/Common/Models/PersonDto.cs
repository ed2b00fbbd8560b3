namespace BrileBex.Common.Models
{
    /// <summary>
    /// The signed-in person: roles, the linked multi-role account, auth items and status.
    /// </summary>
    public class PersonDto : PersonStatusDto
    {
        public bool? Succeeded { get; set; }
        public long PersNbr { get; set; }
        public long MultiRoleUserPersNbr { get; set; }
        public bool IsTransporter { get; set; }
        public bool IsHouseKeeper { get; set; }
        public bool HasCanCheckInAuthItem { get; set; }
        public bool HasCanCheckOutAuthItem { get; set; }
        public bool HasCanGoOnBreakAuthItem { get; set; }
        public bool HasCanRequestBedClean { get; set; }
        public bool HasCanUpdateCleanPriority { get; set; }
    }
}
