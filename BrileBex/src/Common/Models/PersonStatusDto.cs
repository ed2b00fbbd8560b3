/*
 * Carries a person's check-in and break state, plus whether checking out or taking a break is
 * allowed.
 */
namespace BrileBex.Common.Models
{
    public class PersonStatusDto
    {
        public bool IsCheckedIn { get; set; }
        public bool IsOnBreak { get; set; }
        public bool CanCheckOut { get; set; }
        public bool CanGoOnBreak { get; set; }
    }
}
