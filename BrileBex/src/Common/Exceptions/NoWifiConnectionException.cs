using System;

namespace BrileBex.Common.Exceptions
{
    public class NoWifiConnectionException : Exception
    {
        /// <summary>
        /// Public field, like UnauthorizedException's; catch sites show this text.
        /// </summary>
        public string message = "No Wi-Fi connection. Please ensure connected to Wi-Fi and try again";

        public NoWifiConnectionException()
        {
        }
    }
}
