/*
 * Platform hook answering whether the device currently has a Wi-Fi connection.
 */
namespace BrileBex.Common.Dependencies
{
    public interface IWifiConnectivity
    {
        bool IsWifiConnected();
    }
}
