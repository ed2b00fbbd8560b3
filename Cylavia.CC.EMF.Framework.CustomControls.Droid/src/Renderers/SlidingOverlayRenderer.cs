/*
 * Renders SlidingOverlayView and owns the VerticalBoundsHelper that OverlayContainerPageRenderer
 * reads through VerticalBounds to position and animate the overlay. On each element change it
 * seeds the helper's shared screen size if that is still unset, then builds a new helper whose
 * layout requests move this view.
 */
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms;
using Cylavia.CC.EMF.Framework.CustomControls.Controls;
using Android.Util;
using Android.Content;
using Android.Views;
using Cylavia.CC.EMF.Framework.CustomControls.Droid.Renderers;

[assembly: ExportRenderer(typeof(SlidingOverlayView), typeof(SlidingOverlayRenderer))]
namespace Cylavia.CC.EMF.Framework.CustomControls.Droid.Renderers
{
    /// <summary>
    /// A custom renderer for SlidingOverlayView on the Android device
    /// </summary>
    public class SlidingOverlayRenderer : ViewRenderer<SlidingOverlayView, Android.Views.View>
    {
        VerticalBoundsHelper verticalBounds;

        internal VerticalBoundsHelper VerticalBounds
        {
            get { return verticalBounds; }
        }

        protected override void OnElementChanged(ElementChangedEventArgs<SlidingOverlayView> e)
        {
            base.OnElementChanged(e);

            InitDragGesture();
        }

        private void InitDragGesture() {
            SlidingOverlayView slidingOverlay = Element;

            // With a null element, as on detach, the helper built for the previous element is
            // kept.
            if (slidingOverlay == null)
                return;
            // make sure the screen size is correct
            if (VerticalBoundsHelper.ScreenHeight == 0
                && VerticalBoundsHelper.ScreenWidth == 0)
            {
                // use the display size as the screen size
                VerticalBoundsHelper.ScreenWidth = this.Resources.DisplayMetrics.WidthPixels / this.Resources.DisplayMetrics.Density;
                // For example, 1080 by 2160 display pixels at density 2.625 gives about 411 by
                // 823.
                VerticalBoundsHelper.ScreenHeight = this.Resources.DisplayMetrics.HeightPixels / this.Resources.DisplayMetrics.Density;
            }
            verticalBounds = new VerticalBoundsHelper(slidingOverlay, this.Resources.DisplayMetrics.Density);
            // Only left and top are applied, through SetX and SetY, so the helper moves the view
            // without resizing it; right, bottom and density are ignored.
            verticalBounds.RequestLayout = (l, t, r, b, density) => {
                SetX((float)l);
                SetY((float)t);
            };
        }
    }
}
