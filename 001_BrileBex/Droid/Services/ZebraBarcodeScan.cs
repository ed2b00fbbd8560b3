using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using BrileBex.Common.Dependencies;
using BrileBex.Droid.Services;
using Xamarin.Forms;

[assembly: Dependency(typeof(ZebraBarcodeScan))]
namespace BrileBex.Droid.Services
{
    /// <summary>
    /// The Zebra scanner through DataWedge: a profile for this app sends each barcode as a broadcast,
    /// the soft trigger starts and stops the scanner, and a receiver hands the barcode to the page as
    /// its "ScanBarcode" message.
    /// </summary>
    public class ZebraBarcodeScan : IZebraBarcodeScan
    {
        private const string DataWedgeAction = "com.symbol.datawedge.api.ACTION";
        private const string SoftScanTrigger = "com.symbol.datawedge.api.SOFT_SCAN_TRIGGER";
        public const string ScanAction = "com.brilebex.droid.SCAN";

        private BroadcastReceiver receiver;
        private Context receiverContext;

        public Task StartBarcodeScan()
        {
            var context = Android.App.Application.Context;
            var command = new Intent(DataWedgeAction);
            command.PutExtra("com.symbol.datawedge.api.SET_CONFIG", Profile(context));
            context.SendBroadcast(command);

            if (receiverContext != context)
            {
                receiver = new ScanReceiver();
                context.RegisterReceiver(receiver, new IntentFilter(ScanAction));
                receiverContext = context;
            }
            context.SendBroadcast(new Intent(DataWedgeAction).PutExtra(SoftScanTrigger, "START_SCANNING"));
            return Task.CompletedTask;
        }

        public Task StopBarcodeScan()
        {
            var context = Android.App.Application.Context;
            context.SendBroadcast(new Intent(DataWedgeAction).PutExtra(SoftScanTrigger, "STOP_SCANNING"));
            if (receiverContext == context)
            {
                context.UnregisterReceiver(receiver);
            }
            receiver = null;
            receiverContext = null;
            return Task.CompletedTask;
        }

        /// <summary>
        /// This app's DataWedge profile: barcodes go out as a broadcast (delivery 2) with ScanAction.
        /// </summary>
        private static Bundle Profile(Context context)
        {
            var intentOutput = new Bundle();
            intentOutput.PutString("intent_output_enabled", "true");
            intentOutput.PutString("intent_action", ScanAction);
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

        private class ScanReceiver : BroadcastReceiver
        {
            public override void OnReceive(Context context, Intent intent)
            {
                var barcode = intent.GetStringExtra("com.symbol.datawedge.data_string");
                MessagingCenter.Send<Page, string>(Xamarin.Forms.Application.Current.MainPage, "ScanBarcode", barcode);
            }
        }
    }
}
