using System.Threading.Tasks;
using Android.Gms.Gcm;
using Android.Gms.Gcm.Iid;
using BrileBex.Common.Dependencies;
using BrileBex.Droid.Services;
using Xamarin.Forms;

[assembly: Dependency(typeof(PushNotificationRegister))]
namespace BrileBex.Droid.Services
{
    /// <summary>
    /// Gets this device's push token for the server id (the sender the server's notifications come
    /// from) and keeps it in App.PushNotificationToken, which sign-in and check-in send to the server.
    /// </summary>
    public class PushNotificationRegister : IPushNotificationRegister
    {
        public void ExtractTokenAndRegister(string serverID)
        {
            // Getting a token talks to Google Play services, which may not be done on the main thread.
            Task.Run(() =>
            {
                var instanceId = InstanceID.GetInstance(Android.App.Application.Context);
                App.PushNotificationToken = instanceId.GetToken(serverID, GoogleCloudMessaging.InstanceIdScope);
            });
        }
    }
}
