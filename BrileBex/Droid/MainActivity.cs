using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Cylavia.CC.EMF.Framework.CustomControls.Droid;
using Xamarin.Forms.Platform.Android;

namespace BrileBex.Droid
{
    [Activity(Label = "Patient Flow", Icon = "@mipmap/icon", Theme = "@style/MainTheme", MainLauncher = true, LaunchMode = LaunchMode.SingleTop,
        ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class MainActivity : FormsAppCompatActivity
    {
        /// <summary>The extra that carries a push notification's text when the user taps it.</summary>
        public const string NotificationMessageExtra = "message";

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            global::Xamarin.Forms.Forms.Init(this, savedInstanceState);
            EMFControls.Init();
            LoadApplication(new App());
        }

        /// <summary>
        /// A tapped notification brings this activity back with a new intent. App.OnResume, which
        /// runs as the app comes back, opens the inbox or the job list for the text.
        /// </summary>
        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            var message = intent.GetStringExtra(NotificationMessageExtra);
            if (!string.IsNullOrEmpty(message))
            {
                App.FromNotificationAndroid = message;
            }
        }
    }
}
