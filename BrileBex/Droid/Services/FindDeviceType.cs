using Android.OS;
using BrileBex.Common.Dependencies;
using BrileBex.Droid.Services;
using Xamarin.Forms;

[assembly: Dependency(typeof(FindDeviceType))]
namespace BrileBex.Droid.Services
{
    /// <summary>
    /// A Zebra handheld (its built-in scanner is used through DataWedge) or another phone (the
    /// camera scans).
    /// </summary>
    public class FindDeviceType : IFindDeviceType
    {
        public bool IsZebraDevice()
        {
            return Build.Manufacturer.ToUpperInvariant().Contains("ZEBRA");
        }
    }
}
