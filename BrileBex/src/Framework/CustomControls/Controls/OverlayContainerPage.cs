using System;
using Xamarin.Forms;

namespace Cylavia.CC.EMF.Framework.CustomControls.Controls
{
    /// <summary>
    /// A page holding a SlidingOverlay; ShowMenuAction and HideMenuAction, set by the native page,
    /// slide it in and out, and OverlayShowing tells where it is.
    /// </summary>
    public class OverlayContainerPage : ContentPage
    {
        public SlidingOverlayView SlidingOverlay { get; set; }

        public bool OverlayShowing { get; set; }

        public Action ShowMenuAction { get; set; }

        public Action HideMenuAction { get; set; }
    }
}
