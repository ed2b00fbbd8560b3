/*
 * Draws a stroked rounded-rectangle border whose width, corner radius and padding are given in
 * density-independent units and multiplied by the density passed to the constructor. Nothing is
 * drawn until BorderWidth is set above zero.
 */
using Android.Graphics;
using Android.Graphics.Drawables;

namespace Cylavia.CC.EMF.Framework.CustomControls.Droid.Common
{
    public class EMFBorderDrawable : ShapeDrawable
    {
        readonly float _density;
        readonly Paint _paint;

        public float BorderWidth
        {
            get;
            set;
        }

        public Color BorderColor
        {
            get;
            set;
        }

        public float CornerRadius
        {
            get;
            set;
        }

        public EMFBorderDrawable(float density)
        {
            _density = density;
            _paint = new Paint { AntiAlias = true };
            _paint.SetStyle(Paint.Style.Stroke);

            // Default horizontal padding goes through the scaling override: at density 2 this is
            // 12 pixels on each side.
            SetPadding(6, 0, 6, 0);
        }

        public override void SetPadding(Rect padding)
        {
            SetPadding(padding.Left, padding.Top, padding.Right, padding.Bottom);
        }

        /// <summary>
        /// Every padding value, including those from the Rect overload, is multiplied by density
        /// and truncated: 6 at density 1.5 gives 9.
        /// </summary>
        public override void SetPadding(int left, int top, int right, int bottom)
        {
            base.SetPadding((int)(left * _density), (int)(top * _density), (int)(right * _density), (int)(bottom * _density));
        }

        public override void Draw(Canvas canvas)
        {
            if (BorderWidth <= 0)
            {
                return;
            }

            canvas.Save();

            // Get perfect pixels!
            canvas.Translate(.5f, .5f);

            // The rectangle is inset by half the stroke so the centered stroke stays inside
            // Bounds: BorderWidth 2 at density 2 gives width 4, so bounds 0 to 100 give left 2 and
            // right 97.
            float width = BorderWidth * _density;
            float halfBorder = width / 2;
            float left = Bounds.Left + halfBorder;
            float right = Bounds.Right - halfBorder - 1;
            float top = Bounds.Top + halfBorder;
            float bottom = Bounds.Bottom - halfBorder - 1;

            _paint.Color = BorderColor;
            _paint.StrokeWidth = width;

            var rectF = new RectF(new Rect((int)left, (int)top, (int)right, (int)bottom));
            canvas.DrawRoundRect(rectF, CornerRadius * _density, CornerRadius * _density, _paint);

            // Restore undoes the half-pixel translate so later drawing on the canvas is not
            // shifted.
            canvas.Restore();
        }
    }
}
