// Part of the phone stand-in (the device): Zebra's DataWedge, the scanner app on a Zebra device. It
// takes its API intents (profile configuration, soft trigger) and sends each decoded barcode to the
// app the profile names, as the profile's intent output says.
using System.Collections.Generic;
using Android.Content;
using Android.OS;

namespace AndroidDevice
{
    internal sealed class DataWedge
    {
        internal const string ApiAction = "com.symbol.datawedge.api.ACTION";

        private readonly Dictionary<string, Bundle> outputs = new Dictionary<string, Bundle>();

        /// <summary>True while a soft trigger has the scanner's beam on.</summary>
        internal bool BeamOn { get; private set; }

        internal void Handle(Intent intent)
        {
            var trigger = intent.GetStringExtra("com.symbol.datawedge.api.SOFT_SCAN_TRIGGER");
            if (trigger == "START_SCANNING")
                BeamOn = true;
            else if (trigger == "STOP_SCANNING")
                BeamOn = false;
            else if (trigger == "TOGGLE_SCANNING")
                BeamOn = !BeamOn;

            var profile = intent.GetBundleExtra("com.symbol.datawedge.api.SET_CONFIG");
            var plugin = profile?.GetBundle("PLUGIN_CONFIG");
            var apps = profile?.GetParcelableArray("APP_LIST");
            if (plugin?.GetString("PLUGIN_NAME") == "INTENT" && apps != null)
            {
                foreach (Bundle app in apps)
                    outputs[app.GetString("PACKAGE_NAME")] = plugin.GetBundle("PARAM_LIST");
            }
        }

        /// <summary>
        /// The trigger is pressed over a barcode: the result intent for the app in front, or null when
        /// its profile sends no broadcast.
        /// </summary>
        internal Intent Decode(string data, string foregroundPackage)
        {
            BeamOn = false;
            if (foregroundPackage == null || !outputs.TryGetValue(foregroundPackage, out var output))
                return null;
            if (output.GetString("intent_output_enabled") != "true" || output.GetString("intent_delivery") != "2")
                return null;
            var result = new Intent(output.GetString("intent_action"));
            result.PutExtra("com.symbol.datawedge.data_string", data);
            result.PutExtra("com.symbol.datawedge.label_type", "LABEL-TYPE-CODE128");
            result.PutExtra("com.symbol.datawedge.source", "scanner");
            return result;
        }
    }
}
