/*
 * Marks an expired session; its timeout text sits in the public message field.
 */
using System;

namespace BrileBex.Common.Exceptions
{
    public class UnauthorizedException : Exception
    {
        public string message = "Your session has timed out. Please log back in.";

        public UnauthorizedException()
        {
        }
    }
}
