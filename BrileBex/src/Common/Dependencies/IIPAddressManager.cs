namespace BrileBex.Common.Dependencies
{
    // Get IP Address of Device.
    public interface IIPAddressManager
    {
        /// <summary>
        /// Returned as a string, so callers must handle whatever format or empty value the platform
        /// implementation gives.
        /// </summary>
        string GetIPAddress();
    }
}
