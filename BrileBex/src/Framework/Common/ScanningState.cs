/*
 * Eleven scan states; an unset ScanningState holds Default, the zero value.
 */
namespace Cylavia.CC.EMF.Framework.Common
{
    public enum ScanningState
    {
        Default,
        Error,
        Success,
        Warning,
        Scanning,
        Failed,
        UserCancelled,
        AppCancelled,
        SystemCancelled,
        UserFallback,
        LockedOut,
    }
}
