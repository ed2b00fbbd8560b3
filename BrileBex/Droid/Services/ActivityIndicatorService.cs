/*
 * Shows and hides one indeterminate progress dialog and is registered as the IActivityIndicator
 * dependency. The dialog is built on the first Show and reused after that.
 */
using Android.App;
using BrileBex.Common.Dependencies;
using BrileBex.Droid.Services;
using Xamarin.Forms;

[assembly: Dependency(typeof(ActivityIndicatorService))]
namespace BrileBex.Droid.Services
{
    /// <summary>
    /// The busy overlay: one spinner dialog with a message, which the user cannot dismiss.
    /// </summary>
    public class ActivityIndicatorService : IActivityIndicator
    {
        /// <summary>
        /// Created lazily by the first Show and kept for every later call, so repeated Show calls
        /// update one dialog instead of stacking new ones.
        /// </summary>
        private ProgressDialog progress;

        public void Show()
        {
            Show(null);
        }

        public void Show(string message)
        {
            if (progress == null)
            {
                progress = new ProgressDialog(Forms.Context) { Indeterminate = true };
                progress.SetCancelable(false);
            }
            progress.SetMessage(message);
            progress.Show();
        }

        public void Dismiss()
        {
            // Before any Show the dialog is still null, so this does nothing.
            progress?.Dismiss();
        }
    }
}
