/*
 * Hosts an OverlayContainerPage's SlidingOverlay as a native child laid over the page. When the
 * element arrives, AddMenu creates the overlay's renderer once and takes the VerticalBoundsHelper
 * owned by SlidingOverlayRenderer. It places the overlay at its show or hide position and gives
 * the page Show and Hide actions that animate it there. Later size changes rewrite the helper's
 * static screen size and reposition the overlay, and each layout pass keeps the overlay in front.
 */
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms;
using Cylavia.CC.EMF.Framework.CustomControls.Controls;
using Android.Views;
using Android.Util;
using Android.Widget;
using Android.Content;
using Cylavia.CC.EMF.Framework.CustomControls.Droid.Renderers;
using Rect = Cylavia.CC.EMF.Framework.CustomControls.Controls.Rect;

[assembly: ExportRenderer(typeof(OverlayContainerPage), typeof(OverlayContainerPageRenderer))]
namespace Cylavia.CC.EMF.Framework.CustomControls.Droid.Renderers
{
    public class OverlayContainerPageRenderer : PageRenderer
    {
        OverlayContainerPage basePage;
        VerticalBoundsHelper verticalBoundsHelper;
        IVisualElementRenderer slidingOverlayRenderer;

        protected override void OnElementChanged(ElementChangedEventArgs<Page> e)
        {
            base.OnElementChanged(e);

            basePage = e.NewElement as OverlayContainerPage;

            AddMenu();
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            base.OnLayout(changed, l, t, r, b);

            // Bringing the overlay to the front after every layout keeps it drawn above the page's
            // other children.
            if (slidingOverlayRenderer != null)
            {
                slidingOverlayRenderer.UpdateLayout();
                this.ViewGroup.BringChildToFront(slidingOverlayRenderer.ViewGroup);
            }
        }

        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            base.OnSizeChanged(w, h, oldw, oldh);

            if (basePage == null)
                return;
            DisplayMetrics displayMetrics = this.Resources.DisplayMetrics;

            // Sizes are stored in density-independent units; for example, a 1080-pixel width at
            // density 3 is stored as 360.
            VerticalBoundsHelper.ScreenWidth = w / displayMetrics.Density;
            VerticalBoundsHelper.ScreenHeight = h / displayMetrics.Density;

            // Reset the layout of the overlay to fit the screen
            SlidingOverlayView slidingOverlay = basePage.SlidingOverlay;
            // The helper exists only once AddMenu has found a SlidingOverlayRenderer, so a size
            // change before that only records the screen size.
            if (slidingOverlay != null && verticalBoundsHelper != null) {
                verticalBoundsHelper.UpdateLayoutSize(slidingOverlay);
                Rect renderedRect = basePage.OverlayShowing ? verticalBoundsHelper.GetShowPosition() : verticalBoundsHelper.GetHidePosition();

                // The helper's rectangles are in pixels, so each edge is divided by density for
                // the Forms layout; a rect from 0,800 to 720,1280 at density 2 becomes x 0, y 400,
                // width 360, height 240.
                slidingOverlay.Layout(new Rectangle(renderedRect.Left / displayMetrics.Density, renderedRect.Top / displayMetrics.Density,
                    (renderedRect.Right - renderedRect.Left) / displayMetrics.Density, (renderedRect.Bottom - renderedRect.Top) / displayMetrics.Density));

                if (slidingOverlayRenderer != null)
                {
                    slidingOverlayRenderer.UpdateLayout();
                }
                // The bounds helper moves the view from its new top, so it runs after the layout.
                if (basePage.OverlayShowing)
                {
                    verticalBoundsHelper.LayoutShowStatus();
                }
                else {
                    verticalBoundsHelper.LayoutHideStatus();
                }
                if (basePage.OverlayShowing) {
                    // Showing again animates the overlay to the show position recomputed for the
                    // new size.
                    basePage.ShowMenuAction();
                }
            }
        }

        private void AddMenu()
        {
            if (basePage == null)
                return;
            SlidingOverlayView menu = basePage.SlidingOverlay;
            if (menu == null)
                return;

            // Both actions do nothing until the helper is set; a non-null helper implies the
            // renderer was already created, so the renderer is not checked separately.
            basePage.HideMenuAction = () => {
                if (verticalBoundsHelper == null)
                    return;
                Rect animateRect = verticalBoundsHelper.GetHidePosition();
                (slidingOverlayRenderer.ViewGroup).Animate().X(animateRect.Left).Y(animateRect.Top).SetDuration(menu.AnimationDurationMillisecond).Start();
                // The flag changes when the animation starts, not when it ends.
                basePage.OverlayShowing = false;
            };

            basePage.ShowMenuAction = () => {
                if (verticalBoundsHelper == null)
                    return;
                Rect animateRect = verticalBoundsHelper.GetShowPosition();
                (slidingOverlayRenderer.ViewGroup).Animate().X(animateRect.Left).Y(animateRect.Top).SetDuration(menu.AnimationDurationMillisecond).Start();
                basePage.OverlayShowing = true;
            };

            // Created only once; repeated element changes reuse the existing renderer and its
            // native view.
            if (slidingOverlayRenderer == null)
            {
                slidingOverlayRenderer = Platform.CreateRenderer(menu);
                Platform.SetRenderer(menu, slidingOverlayRenderer);


                DisplayMetrics displayMetrics = this.Resources.DisplayMetrics;

                ViewGroup nativeContainer = slidingOverlayRenderer.ViewGroup;
                if (slidingOverlayRenderer is SlidingOverlayRenderer)
                    verticalBoundsHelper = (slidingOverlayRenderer as SlidingOverlayRenderer).VerticalBounds;

                // If the created renderer isn't a SlidingOverlayRenderer, no helper is found, the
                // overlay is never added to the page and both actions stay inert.
                if (verticalBoundsHelper == null)
                    return;
                Rect elementRect;
                if (basePage.OverlayShowing) {
                    elementRect = verticalBoundsHelper.GetShowPosition();
                }
                else {
                    elementRect = verticalBoundsHelper.GetHidePosition();
                }
                menu.Layout(new Rectangle(elementRect.Left/displayMetrics.Density, elementRect.Top / displayMetrics.Density,
                    (elementRect.Right-elementRect.Left) / displayMetrics.Density, (elementRect.Bottom - elementRect.Top)/ displayMetrics.Density));

                slidingOverlayRenderer.UpdateLayout();
                // The native view is placed directly in pixels, matching the density-independent
                // layout given to the element above.
                nativeContainer.Layout((int)elementRect.Left, (int)elementRect.Top, (int)elementRect.Right, (int)elementRect.Bottom);
                this.ViewGroup.AddView(nativeContainer);
                this.ViewGroup.BringChildToFront(nativeContainer);
            }
        }

    }
}
