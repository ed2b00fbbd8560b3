// Stand-in for Mono.Android's Android.Net.Wifi: the phone's Wi-Fi radio, switched with the device's
// `wifi on|off` command.
using AndroidDevice;

namespace Android.Net.Wifi
{
    public partial class WifiManager : Java.Lang.Object
    {
        public bool IsWifiEnabled => Phone.Current.WifiOn;

        /// <summary>The current connection; NetworkId is -1 while not connected.</summary>
        public WifiInfo ConnectionInfo => new WifiInfo(Phone.Current.WifiOn ? 1 : -1);
    }

    public partial class WifiInfo : Java.Lang.Object
    {
        internal WifiInfo(int networkId)
        {
            NetworkId = networkId;
        }

        public int NetworkId { get; }
    }
}
