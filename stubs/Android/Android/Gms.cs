// Stand-in for Google Play services' instance ID (Xamarin.GooglePlayServices.Gcm): the push token the
// phone issues to an app for a sender (server) id.
using Android.Content;
using AndroidDevice;

namespace Android.Gms.Gcm
{
    public static partial class GoogleCloudMessaging
    {
        public const string InstanceIdScope = "GCM";
    }
}

namespace Android.Gms.Gcm.Iid
{
    public partial class InstanceID : Java.Lang.Object
    {
        private InstanceID()
        {
        }

        public static InstanceID GetInstance(Context context)
        {
            return new InstanceID();
        }

        /// <summary>The token push messages from authorizedEntity reach this app by; one per sender and scope.</summary>
        public string GetToken(string authorizedEntity, string scope)
        {
            return Phone.Current.PushToken(authorizedEntity, scope);
        }
    }
}
