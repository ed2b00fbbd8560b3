/*
 * Draws a RoundedBox on Android as an anti-aliased filled rounded rectangle with a stroked border.
 * The view's screen density is read when the element is attached. Corner radius and border
 * thickness are multiplied by it to turn device-independent units into pixels. Changes to radius,
 * border color or border thickness trigger a redraw.
 */
using System.ComponentModel;
using Android.Graphics;
using Cylavia.CC.EMF.Framework.CustomControls.Droid.Renderers;
using Cylavia.CC.EMF.Framework.CustomControls.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Util;
using Cylavia.CC.EMF.Framework.CustomControls.Droid;
using Color = Android.Graphics.Color;
using Rect = Android.Graphics.Rect;

[assembly: ExportRenderer(typeof(RoundedBox), typeof(RoundedBoxRenderer))]
namespace Cylavia.CC.EMF.Framework.CustomControls.Droid.Renderers
{
    public class RoundedBoxRenderer : BoxRenderer
    {
        float density = 1f;

        protected override void OnElementChanged(ElementChangedEventArgs<BoxView> e)
        {
            base.OnElementChanged(e);

            // Read before the first draw; the default of 1 would treat units as raw pixels.
            density = this.Context.Resources.DisplayMetrics.Density;
            // Without this, the view may skip Draw entirely, and the custom painting would never
            // appear.
            this.SetWillNotDraw(false);
            this.Invalidate();
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == RoundedBox.CornerRadiusProperty.PropertyName
                || e.PropertyName == RoundedBox.BorderColorProperty.PropertyName
                || e.PropertyName == RoundedBox.BorderThicknessProperty.PropertyName)
            {
                this.Invalidate();
            }
        }

        public override void Draw(Canvas canvas)
        {
            var roundedBox = (Element as RoundedBox);

            // A stroke is centred on its path, so insetting by half its width keeps the whole
            // border inside the view. Example: thickness 2 at density 3 gives a 6px stroke,
            // halfBorder 3, so a 100px-wide view gets left 3 and right 96.
            float halfBorder = roundedBox.BorderThickness * density / 2f;
            int left = (int)(halfBorder);
            int right = (int)(Width - halfBorder - 1);
            int top = (int)(halfBorder);
            int bottom = (int)(Height - halfBorder - 1);
            Rect rect = new Rect(left, top, right, bottom);
            float cornerRadius = (float)roundedBox.CornerRadius;
            var fillPaint = new Paint
            {
                Color = roundedBox.BackgroundColor.ToAndroid(),
                AntiAlias = true
            };
            fillPaint.SetStyle(Paint.Style.Fill);
            canvas.DrawRoundRect(new RectF(rect), cornerRadius * density, cornerRadius * density, fillPaint);
            //Full explanation of above: http://developer.android.com/reference/android/graphics/Canvas.html#drawRoundRect(android.graphics.RectF, float, float, android.graphics.Paint)

            var borderPaint = new Paint
            {
                Color = ConvertToAndroidColor(roundedBox.BorderColor),
                AntiAlias = true,
                StrokeWidth = roundedBox.BorderThickness * density
            };
            borderPaint.SetStyle(Paint.Style.Stroke);
            // Drawn after the fill so the border sits on top of it.
            canvas.DrawRoundRect(new RectF(rect), cornerRadius * density, cornerRadius * density, borderPaint);
        }

        private static Color ConvertToAndroidColor(string color)
        {
            // Parses the border color string with the Xamarin.Forms color converter, then maps the
            // result to an Android color.
            var c = (Xamarin.Forms.Color)new Xamarin.Forms.ColorTypeConverter().ConvertFromInvariantString(color);
            return c.ToAndroid();
        }
    }
}
