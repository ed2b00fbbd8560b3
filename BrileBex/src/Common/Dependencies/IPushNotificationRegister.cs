/*
 * Given a server ID, the platform fetches a push token and registers it.
 */
namespace BrileBex.Common.Dependencies
{
    public interface IPushNotificationRegister
    {
        void ExtractTokenAndRegister(string serverID);
    }
}
