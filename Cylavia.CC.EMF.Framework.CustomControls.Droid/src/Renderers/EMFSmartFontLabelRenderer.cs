/*
 * Keeps an EMFSmartFontLabel on a single line with a trailing ellipsis. When the text is longer
 * than CharacterLimit, the element's FontSize drops one step at a time until the measured text
 * fits the allowed width or MinimumFontSize is reached. The allowed width is either the label's
 * own width or a WidthPercentage share of the display width reported by the IDisplay dependency
 * service. The fit is run on attach, on changes to the text or the minimum size, and on resize.
 */
using Android.Text;
using Android.Views;
using Android.Widget;
using Cylavia.CC.EMF.Framework.CustomControls;
using Cylavia.CC.EMF.Framework.CustomControls.DependencyServices;
using Cylavia.CC.EMF.Framework.CustomControls.Droid.Renderers;
using Cylavia.CC.EMF.Framework.CustomControls.Models;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(EMFSmartFontLabel), typeof(EMFSmartFontLabelRenderer))]
namespace Cylavia.CC.EMF.Framework.CustomControls.Droid.Renderers
{
    public class EMFSmartFontLabelRenderer : LabelRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement == null)
                return;
            var view = (EMFSmartFontLabel)Element;

            var textControl = this.Control;
            // Single-line mode with end ellipsis means text that still does not fit at the minimum
            // size is cut off with an ellipsis.
            textControl.SetSingleLine(true);
            textControl.Ellipsize = TextUtils.TruncateAt.End;

            this.UpdateUi(view, textControl);
        }

        protected override void OnElementPropertyChanged
            (object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            var view = this.Element as EMFSmartFontLabel;
            // The size is recalculated when the minimum font size or the text changes, and when the
            // label gets a new size (OnSizeChanged).
            if (view != null && e.PropertyName == EMFSmartFontLabel
                .MinimumFontSizeProperty.PropertyName)
            {
                this.UpdateUi(view, Control);
            }
            else if (view != null && e.PropertyName == Label.TextProperty.PropertyName)
            {
                this.UpdateUi(view, Control);
            }
        }

        /// <summary>A label given its text before its layout is measured once it has its width.</summary>
        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            base.OnSizeChanged(w, h, oldw, oldh);
            this.UpdateUi((EMFSmartFontLabel)Element, Control);
        }

        private void UpdateUi(EMFSmartFontLabel view, TextView control)
        {
            // An AtMost spec of 5000 lets the TextView measure its natural single-line width, up
            // to 5000 pixels, with height left unbounded.
            int widthMeasureSpec = MeasureSpec.MakeMeasureSpec(5000, MeasureSpecMode.AtMost);
            int heightMeasureSpec = MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified);
            // Text at or under CharacterLimit leaves FontSize untouched, even if an earlier fit
            // lowered it.
            if (control.Text.Length > view.CharacterLimit)
            {
                control.Measure(widthMeasureSpec, heightMeasureSpec);
                // The label's own width in pixels, 0 until it is laid out.
                double maxWidth = Width;
                if (view.WidthPercentage > 0)
                {
                    // For example, a display width of 1080 and a WidthPercentage of 50 give 540.
                    maxWidth = (Display.Width * view.WidthPercentage / 100);
                }

                // A maxWidth of 0, such as before layout with no percentage set, skips shrinking
                // entirely.
                while (maxWidth > 0 && control.MeasuredWidth > maxWidth)
                {
                    if (view.FontSize <= view.MinimumFontSize)
                    {
                        break;
                    }

                    // Lowers the element's FontSize by one and measures again against the same
                    // specs.
                    view.FontSize = view.FontSize - 1;
                    control.Measure(widthMeasureSpec, heightMeasureSpec);
                }
            }
        }

        /// <summary>
        /// Resolved through DependencyService on every access, so an IDisplay implementation must
        /// be registered.
        /// </summary>
        public static IDisplay Display
        {
            get
            {
                return DependencyService.Get<IDisplay>();
            }
        }

    }
}
