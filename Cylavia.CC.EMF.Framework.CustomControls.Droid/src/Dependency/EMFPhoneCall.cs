/*
 * Registers an Android IEMFDialer with the Xamarin.Forms dependency service. It places a phone
 * call by starting an ActionCall intent with a "tel:" URI, but only after checking that the device
 * can handle that intent.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Cylavia.CC.EMF.Framework.CustomControls.Droid.Dependency;
using Cylavia.CC.EMF.Framework.CustomControls.DependencyServices;

[assembly: Xamarin.Forms.Dependency(typeof(EMFPhoneCall))]
namespace Cylavia.CC.EMF.Framework.CustomControls.Droid.Dependency
{
     public  class EMFPhoneCall : IEMFDialer
    {
        public bool DialPhone(string phoneNumber)
        {
            Android.Content.Context context = Xamarin.Forms.Forms.Context;

            // Without a Forms context no activity can be started, so the method reports false
            // instead of dialing.
            if (context == null)
                return false;

            var intent = new Android.Content.Intent(Android.Content.Intent.ActionCall);
            intent.SetData(Android.Net.Uri.Parse("tel:" + phoneNumber));
            if (IsIntentAvailable(context, intent))
            {
                context.StartActivity(intent);
                return true;
            }
            return false;
        }

        public static bool IsIntentAvailable(Android.Content.Context context, Android.Content.Intent intent)
        {
            var packageManager = context.PackageManager;

            // Union merges the services and activities that resolve the intent, and any match
            // counts as available.
            var list = packageManager.QueryIntentServices(intent, 0)
                    .Union(packageManager.QueryIntentActivities(intent, 0));

            if (list.Any())
                return true;

            // When nothing resolves, the telephony type decides: any phone type other than None
            // counts as available.
            var manager = Android.Telephony.TelephonyManager.FromContext(context);
            return manager.PhoneType != Android.Telephony.PhoneType.None;
        }
    }
}
