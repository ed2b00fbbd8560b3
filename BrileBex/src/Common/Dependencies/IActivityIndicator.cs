/*
 * Shows a busy indicator, with or without a message, then dismisses it.
 */
namespace BrileBex.Common.Dependencies
{
    public interface IActivityIndicator
    {
        void Show();
        void Show(string message);
        void Dismiss();
    }
}
