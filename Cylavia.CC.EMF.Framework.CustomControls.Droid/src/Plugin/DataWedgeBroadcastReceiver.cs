using System;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Cylavia.CC.EMF.Framework.Common;
using ZXing;

namespace Cylavia.CC.EMF.Framework.CustomControls.Droid.Plugin
{
    /// <summary>
    /// Receives what the DataWedge service scans. DataWedge's profile for the app sends its intent
    /// output as a broadcast with the action ScanAction gives (the app's package name and ".SCAN");
    /// StartScanWithCompletion pulls DataWedge's soft trigger and completes the task source with the
    /// next scan, and every scan received also goes to the barcode plugin's BarcodeScanned.
    /// </summary>
    public class DataWedgeBroadcastReceiver : BroadcastReceiver
    {
        public const string ApiAction = "com.symbol.datawedge.api.ACTION";
        public const string SoftScanTriggerExtra = "com.symbol.datawedge.api.SOFT_SCAN_TRIGGER";
        public const string DataStringExtra = "com.symbol.datawedge.data_string";
        public const string LabelTypeExtra = "com.symbol.datawedge.label_type";

        /// <summary>
        /// The broadcast action of the app's DataWedge profile, such as "com.brilebex.droid.SCAN".
        /// </summary>
        public static string ScanAction(Context context)
        {
            return context.PackageName + ".SCAN";
        }

        private static DataWedgeBroadcastReceiver waiting;
        private readonly Context registeredOn;
        private readonly TaskCompletionSource<BarcodeScanResult> completionSource;

        public DataWedgeBroadcastReceiver(Context registeredOn, TaskCompletionSource<BarcodeScanResult> completionSource)
        {
            this.registeredOn = registeredOn;
            this.completionSource = completionSource;
        }

        /// <summary>
        /// Listens for one scan and starts DataWedge scanning; the task source gets the scan.
        /// </summary>
        public static void StartScanWithCompletion(Context context, TaskCompletionSource<BarcodeScanResult> completionSource)
        {
            StopListening();
            waiting = new DataWedgeBroadcastReceiver(context, completionSource);
            context.RegisterReceiver(waiting, new IntentFilter(ScanAction(context)));
            SendSoftScanTrigger(context, "START_SCANNING");
        }

        /// <summary>
        /// Stops DataWedge scanning; a scan still awaited is cancelled.
        /// </summary>
        public static void StopScan(Context context)
        {
            SendSoftScanTrigger(context, "STOP_SCANNING");
            StopListening()?.completionSource.TrySetCanceled();
        }

        /// <summary>
        /// Unregisters the receiver waiting for a scan, through the context it registered with.
        /// </summary>
        private static DataWedgeBroadcastReceiver StopListening()
        {
            var receiver = waiting;
            waiting = null;
            receiver?.registeredOn.UnregisterReceiver(receiver);
            return receiver;
        }

        private static void SendSoftScanTrigger(Context context, string parameter)
        {
            var intent = new Intent(ApiAction);
            intent.PutExtra(SoftScanTriggerExtra, parameter);
            context.SendBroadcast(intent);
        }

        public override void OnReceive(Context context, Intent intent)
        {
            string data = intent.GetStringExtra(DataStringExtra);
            BarcodeScannerPlugin.Current?.OnBarcodeScanned(data);
            if (waiting == this)
            {
                StopListening();
                completionSource.TrySetResult(new BarcodeScanResult
                {
                    Data = data,
                    BarcodeFormatType = ToBarcodeFormat(intent.GetStringExtra(LabelTypeExtra)),
                });
            }
        }

        /// <summary>
        /// DataWedge names a symbology as "LABEL-TYPE-" and the name without separators, such as
        /// "LABEL-TYPE-CODE128" for CODE_128; an unknown one gives no format (0).
        /// </summary>
        private static BarcodeFormat ToBarcodeFormat(string labelType)
        {
            string name = (labelType ?? string.Empty).Replace("LABEL-TYPE-", string.Empty).Replace("_", string.Empty);
            return Enum.GetValues(typeof(BarcodeFormat)).Cast<BarcodeFormat>()
                .FirstOrDefault(f => string.Equals(f.ToString().Replace("_", string.Empty), name, StringComparison.OrdinalIgnoreCase));
        }
    }
}
