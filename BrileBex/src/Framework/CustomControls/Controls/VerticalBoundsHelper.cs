using System;

namespace Cylavia.CC.EMF.Framework.CustomControls.Controls
{
    /// <summary>
    /// Works out where a SlidingOverlayView sits when shown (its bottom on the screen's bottom
    /// edge) and when hidden (its top on that edge), across the screen's width. The screen size is
    /// in density-independent units; the positions are in pixels.
    /// </summary>
    public class VerticalBoundsHelper
    {
        private readonly float density;
        private double overlayHeight;

        public static double ScreenWidth { get; set; }

        public static double ScreenHeight { get; set; }

        /// <summary>
        /// Moves the native overlay to left, top, right and bottom (pixels) at the given density.
        /// </summary>
        public Action<double, double, double, double, float> RequestLayout { get; set; }

        public VerticalBoundsHelper(SlidingOverlayView slidingOverlay, float density)
        {
            this.density = density;
            UpdateLayoutSize(slidingOverlay);
        }

        /// <summary>
        /// Reads the overlay's height again, the whole screen when it asks for none.
        /// </summary>
        public void UpdateLayoutSize(SlidingOverlayView slidingOverlay)
        {
            overlayHeight = slidingOverlay.HeightRequest > 0 ? slidingOverlay.HeightRequest : ScreenHeight;
        }

        public Rect GetShowPosition()
        {
            return GetPosition(ScreenHeight - overlayHeight);
        }

        public Rect GetHidePosition()
        {
            return GetPosition(ScreenHeight);
        }

        public void LayoutShowStatus()
        {
            Layout(GetShowPosition());
        }

        public void LayoutHideStatus()
        {
            Layout(GetHidePosition());
        }

        private Rect GetPosition(double top)
        {
            return new Rect
            {
                Left = 0,
                Top = (float)(top * density),
                Right = (float)(ScreenWidth * density),
                Bottom = (float)((top + overlayHeight) * density)
            };
        }

        private void Layout(Rect rect)
        {
            RequestLayout?.Invoke(rect.Left, rect.Top, rect.Right, rect.Bottom, density);
        }
    }
}
