/*
 * Declares two internal enums, one for a permission's status and one for the permission kind; each
 * starts explicitly at zero.
 */
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Views.InputMethods;

namespace Cylavia.CC.EMF.Framework.CustomControls.Droid.Dependency
{
    internal enum PermissionStatus
    {
        Granted = 0,
        Unknown,
        Denied
    }

    internal enum Permission
    {
        Camera = 0,
        Storage,
        Phone,
        Contacts
    }
}
