using Xamarin.Forms;

namespace Cylavia.CC.EMF.Framework.CustomControls.Controls
{
    /// <summary>
    /// A panel that slides up over its OverlayContainerPage from the bottom edge; HeightRequest
    /// sets how far (the whole page when unset), AnimationDurationMillisecond how fast.
    /// </summary>
    public class SlidingOverlayView : ContentView
    {
        public static readonly BindableProperty AnimationDurationMillisecondProperty =
            BindableProperty.Create(nameof(AnimationDurationMillisecond), typeof(int), typeof(SlidingOverlayView), 250);

        public int AnimationDurationMillisecond
        {
            get { return (int)GetValue(AnimationDurationMillisecondProperty); }
            set { SetValue(AnimationDurationMillisecondProperty, value); }
        }
    }
}
