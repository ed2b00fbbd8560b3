/*
 * Builds the account record from a PersonDto returned at sign-in and adds the token pair, an
 * authenticated flag and an error text.
 */
namespace BrileBex.Common.Models
{
    /// <summary>
    /// The app's signed-in account: the person's details plus the tokens and the sign-in outcome.
    /// </summary>
    public class AccountModel : PersonDto
    {
        public AccountModel()
        {
        }

        /// <summary>
        /// Copies the listed fields one by one, so a PersonDto member not named here keeps its
        /// default and is not carried over unless added. A null person throws
        /// NullReferenceException on the first assignment.
        /// </summary>
        public AccountModel(PersonDto person)
        {
            Succeeded = person.Succeeded;
            PersNbr = person.PersNbr;
            MultiRoleUserPersNbr = person.MultiRoleUserPersNbr;
            IsTransporter = person.IsTransporter;
            IsHouseKeeper = person.IsHouseKeeper;
            HasCanCheckInAuthItem = person.HasCanCheckInAuthItem;
            HasCanCheckOutAuthItem = person.HasCanCheckOutAuthItem;
            HasCanGoOnBreakAuthItem = person.HasCanGoOnBreakAuthItem;
            HasCanRequestBedClean = person.HasCanRequestBedClean;
            HasCanUpdateCleanPriority = person.HasCanUpdateCleanPriority;
            IsCheckedIn = person.IsCheckedIn;
            IsOnBreak = person.IsOnBreak;
            CanCheckOut = person.CanCheckOut;
            CanGoOnBreak = person.CanGoOnBreak;
        }

        /// <summary>
        /// This constructor never sets these four, so they stay null or false until the caller
        /// fills them.
        /// </summary>
        public string DORVITOToken { get; set; }
        public string DORVITORefreshToken { get; set; }
        public bool IsAuthenticated { get; set; }
        public string Error { get; set; }
    }
}
