using Xamarin.Forms.Platform.Android;

namespace Cylavia.CC.EMF.Framework.CustomControls.Droid.Renderers
{
    /// <summary>
    /// The drop-down's native side: the control's image as an Android image view, which the
    /// multi-select renderer makes open its menu.
    /// </summary>
    public class EMFDropDownControlRenderer : ImageRenderer
    {
    }
}
