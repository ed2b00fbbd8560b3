/*
 * Scans a barcode on Android and returns a BarcodeScanResult. If the DataWedge package is
 * installed, the scan is handed to DataWedgeBroadcastReceiver and awaited through a
 * TaskCompletionSource. Otherwise the device camera is used through ZXing's MobileBarcodeScanner,
 * and a device with neither gets a result holding only an error message. Each constructed instance
 * becomes the static Current and captures Forms.Context, which Scan uses on both paths.
 */
using Android.Content;
using Android.Content.PM;
using Cylavia.CC.EMF.Framework.Common;
using Cylavia.CC.EMF.Framework.CustomControls.DependencyServices;
using Cylavia.CC.EMF.Framework.CustomControls.Droid.Dependency;
using Cylavia.CC.EMF.Framework.CustomControls.Droid.Plugin;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using ZXing.Mobile;


[assembly: Dependency(typeof(BarcodeScannerPlugin))]
namespace Cylavia.CC.EMF.Framework.CustomControls.Droid.Plugin
{
    public class BarcodeScannerPlugin : IBarcodeScanner
    {
        /// <summary>
        /// Holds whichever instance was constructed last, since every constructor call overwrites
        /// it through Current.
        /// </summary>
        private static BarcodeScannerPlugin current;
        private Context context;
        public BarcodeScannerPlugin()
        {
            context = Forms.Context;
            Current = this;
        }

        public static BarcodeScannerPlugin Current
        {
            get { return current; }
            set { current = value; }
        }

        public event EventHandler<string> BarcodeScanned;
        /// <summary>
        /// Raises BarcodeScanned with the scanned text; when nothing is subscribed the data is
        /// dropped.
        /// </summary>
        internal void OnBarcodeScanned(string data)
        {
            if (BarcodeScanned != null)
            {
                BarcodeScanned(this, data);
            }
        }




        public const string DataWedgeAppId = "com.motorolasolutions.emdk.datawedge";

        public static bool IsAppInstalled(string packageName)
        {
            bool isAvailable = false;
            try
            {
                // GetPackageInfo throws NameNotFoundException for a package that isn't installed,
                // so reaching the next line means the package is present; the returned info is
                // discarded.
                Forms.Context.PackageManager.GetPackageInfo(packageName, PackageInfoFlags.Gids);
                isAvailable = true;
            }
            catch (PackageManager.NameNotFoundException)
            {
                isAvailable = false;
            }

            return isAvailable;
        }

        public virtual async Task<BarcodeScanResult> Scan()
        {
            BarcodeScanResult barcodeScanResult;
            if (IsAppInstalled(DataWedgeAppId))
            {
                var scanCompletionSource = new TaskCompletionSource<BarcodeScanResult>();
                DataWedgeBroadcastReceiver.StartScanWithCompletion(context, scanCompletionSource);
                // Resumes only once the receiver sets a result on the source; no timeout is
                // applied here.
                barcodeScanResult = await scanCompletionSource.Task;
                return barcodeScanResult;
            }
            else if (context.PackageManager
                    .HasSystemFeature(PackageManager.FeatureCamera))
            {
                var result = await new MobileBarcodeScanner().Scan();
                // A null result becomes an error result, so callers never receive null from the
                // camera path.
                if (result != null)
                {
                    barcodeScanResult = new BarcodeScanResult()
                    {
                        Data = result.Text,
                        BarcodeFormatType = result.BarcodeFormat,
                    };
                }
                else
                {
                    barcodeScanResult = new BarcodeScanResult()
                    {
                        ErrorMessage = "Barcode Scanning is not able to scan.",
                    };
                }
                return barcodeScanResult;
            }
            return new BarcodeScanResult()
            {
                ErrorMessage = "Barcode Scanning is not currently available for your device."
            };
        }
    }
}
