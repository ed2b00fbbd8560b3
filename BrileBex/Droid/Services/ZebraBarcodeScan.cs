using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using BrileBex.Common.Dependencies;
using BrileBex.Droid.Services;
using Cylavia.CC.EMF.Framework.Common;
using Cylavia.CC.EMF.Framework.CustomControls.Droid.Plugin;
using Xamarin.Forms;

[assembly: Dependency(typeof(ZebraBarcodeScan))]
namespace BrileBex.Droid.Services
{
    /// <summary>
    /// The Zebra scanner through DataWedge: a profile for this app sends each barcode as a broadcast,
    /// and the framework's DataWedge receiver pulls the soft trigger and hands the next barcode to the
    /// page as its "ScanBarcode" message.
    /// </summary>
    public class ZebraBarcodeScan : IZebraBarcodeScan
    {
        public Task StartBarcodeScan()
        {
            var context = Android.App.Application.Context;
            var command = new Intent(DataWedgeBroadcastReceiver.ApiAction);
            command.PutExtra("com.symbol.datawedge.api.SET_CONFIG", Profile(context));
            context.SendBroadcast(command);

            var scan = new TaskCompletionSource<BarcodeScanResult>();
            scan.Task.ContinueWith(t => MessagingCenter.Send<Page, string>(Xamarin.Forms.Application.Current.MainPage, "ScanBarcode", t.Result.Data),
                TaskContinuationOptions.OnlyOnRanToCompletion | TaskContinuationOptions.ExecuteSynchronously);
            DataWedgeBroadcastReceiver.StartScanWithCompletion(context, scan);
            return Task.CompletedTask;
        }

        public Task StopBarcodeScan()
        {
            DataWedgeBroadcastReceiver.StopScan(Android.App.Application.Context);
            return Task.CompletedTask;
        }

        /// <summary>
        /// This app's DataWedge profile: barcodes go out as a broadcast (delivery 2) with the receiver's
        /// scan action.
        /// </summary>
        private static Bundle Profile(Context context)
        {
            var intentOutput = new Bundle();
            intentOutput.PutString("intent_output_enabled", "true");
            intentOutput.PutString("intent_action", DataWedgeBroadcastReceiver.ScanAction(context));
            intentOutput.PutString("intent_delivery", "2");

            var plugin = new Bundle();
            plugin.PutString("PLUGIN_NAME", "INTENT");
            plugin.PutString("RESET_CONFIG", "true");
            plugin.PutBundle("PARAM_LIST", intentOutput);

            var app = new Bundle();
            app.PutString("PACKAGE_NAME", context.PackageName);
            app.PutStringArray("ACTIVITY_LIST", new[] { "*" });

            var profile = new Bundle();
            profile.PutString("PROFILE_NAME", "BrileBex");
            profile.PutString("PROFILE_ENABLED", "true");
            profile.PutString("CONFIG_MODE", "CREATE_IF_NOT_EXIST");
            profile.PutBundle("PLUGIN_CONFIG", plugin);
            profile.PutParcelableArray("APP_LIST", new IParcelable[] { app });
            return profile;
        }
    }
}
