using Android.Content;
using Android.Net.Wifi;
using BrileBex.Common.Dependencies;
using BrileBex.Droid.Services;
using Xamarin.Forms;

[assembly: Dependency(typeof(WifiConnectivity))]
namespace BrileBex.Droid.Services
{
    /// <summary>
    /// Connected means Wi-Fi is on and joined to a network; mobile data does not count.
    /// </summary>
    public class WifiConnectivity : IWifiConnectivity
    {
        public bool IsWifiConnected()
        {
            var wifiManager = (WifiManager)Android.App.Application.Context.GetSystemService(Context.WifiService);
            return wifiManager.IsWifiEnabled && wifiManager.ConnectionInfo.NetworkId != -1;
        }
    }
}
