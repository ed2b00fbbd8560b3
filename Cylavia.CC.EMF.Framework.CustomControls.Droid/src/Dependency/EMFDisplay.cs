using Android.App;
using Cylavia.CC.EMF.Framework.CustomControls.DependencyServices;
using Cylavia.CC.EMF.Framework.CustomControls.Droid.Dependency;

[assembly: Xamarin.Forms.Dependency(typeof(EMFDisplay))]
namespace Cylavia.CC.EMF.Framework.CustomControls.Droid.Dependency
{
    /// <summary>
    /// The phone's display for the smart font label: its width in pixels.
    /// </summary>
    public class EMFDisplay : IDisplay
    {
        public int Width => Application.Context.Resources.DisplayMetrics.WidthPixels;
    }
}
