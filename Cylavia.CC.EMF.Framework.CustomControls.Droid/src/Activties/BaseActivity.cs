using Android.App;
using Android.OS;
using Android.Views;
using Cylavia.CC.EMF.Framework.CustomControls.Helpers;

namespace Cylavia.CC.EMF.Framework.CustomControls.Droid.Activties
{
    /// <summary>
    /// Class BaseActivity.
    /// Implements the <see cref="Android.App.Activity" />
    /// </summary>
    /// <seealso cref="Android.App.Activity" />
    [Activity(Label = "BaseActivity")]
    public class BaseActivity : Activity
    {
        /// <summary>
        /// Called when [create].
        /// </summary>
        /// <param name="savedInstanceState">Previously saved Instance State</param>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Checked only once at creation, so changing the setting later does not affect screens
            // already open.
            if (EMFDisableScreenShotHelper.IsEnable)
            {
                // The Secure flag keeps the window's content out of screenshots and non-secure
                // displays.
                Window.SetFlags(WindowManagerFlags.Secure, WindowManagerFlags.Secure);
            }
        }


    }
}
