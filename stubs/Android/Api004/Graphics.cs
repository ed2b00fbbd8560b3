// Stand-in for Mono.Android's Android.Graphics (colours, paints, rectangles, bitmaps and a canvas
// that draws into a bitmap's pixels) and Android.Graphics.Drawables, with the members the framework's
// renderers and plugins call. BitmapFactory decodes PNG images.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Threading.Tasks;
using Android.Content.Res;

namespace Android.Graphics
{
    public struct Color
    {
        private static readonly Dictionary<string, uint> Names = new Dictionary<string, uint>(StringComparer.OrdinalIgnoreCase)
        {
            { "black", 0xFF000000 }, { "darkgray", 0xFF444444 }, { "gray", 0xFF888888 }, { "grey", 0xFF888888 },
            { "lightgray", 0xFFCCCCCC }, { "white", 0xFFFFFFFF }, { "red", 0xFFFF0000 }, { "green", 0xFF00FF00 },
            { "blue", 0xFF0000FF }, { "yellow", 0xFFFFFF00 }, { "cyan", 0xFF00FFFF }, { "magenta", 0xFFFF00FF },
            { "transparent", 0x00000000 },
        };

        public Color(int argb)
        {
            A = (byte)(argb >> 24);
            R = (byte)(argb >> 16);
            G = (byte)(argb >> 8);
            B = (byte)argb;
        }

        public Color(byte r, byte g, byte b, byte a)
        {
            A = a;
            R = r;
            G = g;
            B = b;
        }

        public byte A { get; set; }

        public byte R { get; set; }

        public byte G { get; set; }

        public byte B { get; set; }

        public static Color Transparent => new Color(0);

        public static Color Black => new Color(unchecked((int)0xFF000000));

        public static Color White => new Color(unchecked((int)0xFFFFFFFF));

        public int ToArgb() => (A << 24) | (R << 16) | (G << 8) | B;

        /// <summary>"#RRGGBB", "#AARRGGBB" or a colour name such as "red".</summary>
        public static Color ParseColor(string colorString)
        {
            // Only these thirteen names are known, fewer than Android's list (aqua, lime, navy and
            // silver are missing, for example). Bad hex digits throw FormatException from Convert,
            // and an unknown string throws ArgumentException, where Android throws
            // IllegalArgumentException.
            if (colorString != null && colorString.StartsWith("#") && (colorString.Length == 7 || colorString.Length == 9))
            {
                uint value = Convert.ToUInt32(colorString.Substring(1), 16);
                return new Color(unchecked((int)(colorString.Length == 7 ? value | 0xFF000000 : value)));
            }
            if (colorString != null && Names.TryGetValue(colorString, out uint named))
            {
                return new Color(unchecked((int)named));
            }
            throw new ArgumentException("Unknown color: " + colorString);
        }

        public override string ToString() => "#" + ToArgb().ToString("X8");
    }

    public enum TypefaceStyle
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        BoldItalic = 3,
    }

    public class Typeface : Java.Lang.Object
    {
        public static Typeface Default { get; } = new Typeface();
    }

    public class Paint : Java.Lang.Object
    {
        public sealed class Style
        {
            public static readonly Style Fill = new Style();
            public static readonly Style Stroke = new Style();
        }

        private Style style = Style.Fill;

        public bool AntiAlias { get; set; }

        public Color Color { get; set; } = Color.Black;

        public float StrokeWidth { get; set; }

        public void SetStyle(Style value)
        {
            style = value;
        }

        public Style GetStyle() => style;
    }

    public class Rect : Java.Lang.Object
    {
        public Rect()
        {
        }

        public Rect(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public int Left { get; set; }

        public int Top { get; set; }

        public int Right { get; set; }

        public int Bottom { get; set; }

        public override string ToString() => $"Rect({Left}, {Top} - {Right}, {Bottom})";
    }

    public class RectF : Java.Lang.Object
    {
        public RectF(float left, float top, float right, float bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public RectF(Rect r)
            : this(r.Left, r.Top, r.Right, r.Bottom)
        {
        }

        public float Left { get; set; }

        public float Top { get; set; }

        public float Right { get; set; }

        public float Bottom { get; set; }
    }

    /// <summary>Pixels in ARGB, row by row.</summary>
    public class Bitmap : Java.Lang.Object
    {
        public sealed class Config
        {
            public static readonly Config Argb8888 = new Config();
        }

        private readonly int[] pixels;

        private Bitmap(int width, int height)
        {
            Width = width;
            Height = height;
            pixels = new int[width * height];
        }

        public int Width { get; }

        public int Height { get; }

        /// <summary>
        /// config is ignored, and every bitmap stores ARGB ints.
        /// </summary>
        public static Bitmap CreateBitmap(int width, int height, Config config)
        {
            return new Bitmap(width, height);
        }

        /// <summary>
        /// There is no bounds check. An x past the end of a row reads the first pixels of the next
        /// row, whereas Android throws IllegalArgumentException for coordinates outside the bitmap.
        /// </summary>
        public int GetPixel(int x, int y) => pixels[y * Width + x];

        /// <summary>
        /// As in GetPixel, an x past the end of a row with y in range writes into the next row
        /// instead of throwing as Android does.
        /// </summary>
        public void SetPixel(int x, int y, int color)
        {
            pixels[y * Width + x] = color;
        }

        /// <summary>Decodes a PNG (8 bits a sample, not interlaced); null for anything else.</summary>
        internal static Bitmap DecodePng(byte[] data, int offset, int length)
        {
            byte[] signature = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
            if (data == null || length < 8)
                return null;
            for (int i = 0; i < 8; i++)
            {
                if (data[offset + i] != signature[i])
                    return null;
            }
            int width = 0, height = 0, colorType = 0;
            byte[] palette = null;
            var idat = new MemoryStream();
            int pos = offset + 8;
            while (pos + 8 <= offset + length)
            {
                int size = (data[pos] << 24) | (data[pos + 1] << 16) | (data[pos + 2] << 8) | data[pos + 3];
                string type = System.Text.Encoding.ASCII.GetString(data, pos + 4, 4);
                int body = pos + 8;
                if (type == "IHDR")
                {
                    width = (data[body] << 24) | (data[body + 1] << 16) | (data[body + 2] << 8) | data[body + 3];
                    height = (data[body + 4] << 24) | (data[body + 5] << 16) | (data[body + 6] << 8) | data[body + 7];
                    colorType = data[body + 9];
                    if (data[body + 8] != 8 || data[body + 12] != 0)
                        return null;
                }
                else if (type == "PLTE")
                {
                    palette = new byte[size];
                    Array.Copy(data, body, palette, 0, size);
                }
                else if (type == "IDAT")
                {
                    idat.Write(data, body, size);
                }
                // tRNS chunks are skipped along with every other unlisted chunk, so transparency
                // given that way is lost, whereas Android applies it.
                pos = body + size + 4;
            }
            int channels = colorType == 0 ? 1 : colorType == 2 ? 3 : colorType == 3 ? 1 : colorType == 4 ? 2 : colorType == 6 ? 4 : 0;
            if (width <= 0 || height <= 0 || channels == 0)
                return null;
            byte[] raw;
            using (var inflater = new ZLibStream(new MemoryStream(idat.ToArray()), CompressionMode.Decompress))
            using (var output = new MemoryStream())
            {
                inflater.CopyTo(output);
                raw = output.ToArray();
            }
            int stride = width * channels;
            var bitmap = new Bitmap(width, height);
            var previous = new byte[stride];
            var line = new byte[stride];
            for (int y = 0; y < height; y++)
            {
                int filter = raw[y * (stride + 1)];
                Array.Copy(raw, y * (stride + 1) + 1, line, 0, stride);
                for (int i = 0; i < stride; i++)
                {
                    int a = i >= channels ? line[i - channels] : 0;
                    int b = previous[i];
                    int c = i >= channels ? previous[i - channels] : 0;
                    int p = a + b - c;
                    int predictor = filter == 1 ? a : filter == 2 ? b : filter == 3 ? (a + b) / 2
                        : filter == 4 ? (Math.Abs(p - a) <= Math.Abs(p - b) && Math.Abs(p - a) <= Math.Abs(p - c) ? a : Math.Abs(p - b) <= Math.Abs(p - c) ? b : c) : 0;
                    line[i] = (byte)(line[i] + predictor);
                }
                for (int x = 0; x < width; x++)
                {
                    int i = x * channels;
                    byte r, g, bl, al = 255;
                    switch (colorType)
                    {
                        case 0: r = g = bl = line[i]; break;
                        case 2: r = line[i]; g = line[i + 1]; bl = line[i + 2]; break;
                        case 3: r = palette[line[i] * 3]; g = palette[line[i] * 3 + 1]; bl = palette[line[i] * 3 + 2]; break;
                        case 4: r = g = bl = line[i]; al = line[i + 1]; break;
                        default: r = line[i]; g = line[i + 1]; bl = line[i + 2]; al = line[i + 3]; break;
                    }
                    bitmap.SetPixel(x, y, new Color(r, g, bl, al).ToArgb());
                }
                var swap = previous;
                previous = line;
                line = swap;
            }
            return bitmap;
        }
    }

    public static class BitmapFactory
    {
        /// <summary>
        /// Only PNG decodes here, and JPEG, GIF, WebP and other formats give null, while Android
        /// decodes them.
        /// </summary>
        public static Bitmap DecodeStream(Stream stream)
        {
            var bytes = new MemoryStream();
            stream.CopyTo(bytes);
            return Bitmap.DecodePng(bytes.ToArray(), 0, (int)bytes.Length);
        }

        public static Task<Bitmap> DecodeStreamAsync(Stream stream)
        {
            return Task.Run(() => DecodeStream(stream));
        }

        public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
        {
            return Bitmap.DecodePng(data, offset, length);
        }
    }

    /// <summary>Draws into a bitmap: translations nest with Save and Restore.</summary>
    public class Canvas : Java.Lang.Object
    {
        private readonly Bitmap bitmap;
        private readonly Stack<(float, float)> saved = new Stack<(float, float)>();
        private float dx;
        private float dy;

        public Canvas(Bitmap bitmap)
        {
            this.bitmap = bitmap;
        }

        public int Width => bitmap.Width;

        public int Height => bitmap.Height;

        public int Save()
        {
            saved.Push((dx, dy));
            return saved.Count;
        }

        public void Restore()
        {
            (dx, dy) = saved.Pop();
        }

        public void Translate(float x, float y)
        {
            dx += x;
            dy += y;
        }

        /// <summary>
        /// Fills the rounded rectangle, or strokes its outline centred on the edge, whichever the
        /// paint's style says; a pixel is painted when its centre falls inside (left and top edges in,
        /// right and bottom edges out).
        /// </summary>
        public void DrawRoundRect(RectF rect, float rx, float ry, Paint paint)
        {
            // AntiAlias is ignored: each pixel is either fully painted or left alone, so edges
            // stay hard even when the paint asks for anti-aliasing.
            bool fill = paint.GetStyle() == Paint.Style.Fill;
            float half = fill ? 0 : Math.Max(paint.StrokeWidth, 1) / 2;
            float left = rect.Left + dx, top = rect.Top + dy, right = rect.Right + dx, bottom = rect.Bottom + dy;
            for (int y = Math.Max(0, (int)(top - half)); y < Math.Min(bitmap.Height, (int)Math.Ceiling(bottom + half)); y++)
            {
                for (int x = Math.Max(0, (int)(left - half)); x < Math.Min(bitmap.Width, (int)Math.Ceiling(right + half)); x++)
                {
                    float px = x + 0.5f, py = y + 0.5f;
                    bool outer = Inside(px, py, left - half, top - half, right + half, bottom + half, rx + half, ry + half);
                    bool inner = Inside(px, py, left + half, top + half, right - half, bottom - half, Math.Max(rx - half, 0), Math.Max(ry - half, 0));
                    if (fill ? outer : outer && !inner)
                        Blend(x, y, paint.Color);
                }
            }
        }

        private static bool Inside(float px, float py, float l, float t, float r, float b, float rx, float ry)
        {
            if (px < l || px >= r || py < t || py >= b)
                return false;
            rx = Math.Min(rx, (r - l) / 2);
            ry = Math.Min(ry, (b - t) / 2);
            float cx = px < l + rx ? l + rx : px > r - rx ? r - rx : px;
            float cy = py < t + ry ? t + ry : py > b - ry ? b - ry : py;
            if (rx <= 0 || ry <= 0 || (cx == px && cy == py))
                return true;
            float nx = (px - cx) / rx, ny = (py - cy) / ry;
            return nx * nx + ny * ny <= 1;
        }

        private void Blend(int x, int y, Color color)
        {
            if (color.A == 255)
            {
                bitmap.SetPixel(x, y, color.ToArgb());
                return;
            }
            var under = new Color(bitmap.GetPixel(x, y));
            float a = color.A / 255f;
            bitmap.SetPixel(x, y, new Color(
                (byte)(color.R * a + under.R * (1 - a)), (byte)(color.G * a + under.G * (1 - a)),
                (byte)(color.B * a + under.B * (1 - a)), (byte)Math.Min(255, color.A + under.A * (1 - a))).ToArgb());
        }
    }
}

namespace Android.Graphics.Drawables
{
    using Android.Graphics.Drawables.Shapes;

    public abstract class Drawable : Java.Lang.Object
    {
        public Rect Bounds { get; private set; } = new Rect();

        public void SetBounds(int left, int top, int right, int bottom)
        {
            Bounds = new Rect(left, top, right, bottom);
        }

        public abstract void Draw(Canvas canvas);
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color)
        {
            Color = color;
        }

        public Color Color { get; set; }

        public override void Draw(Canvas canvas)
        {
            canvas.DrawRoundRect(new RectF(Bounds), 0, 0, new Paint { Color = Color });
        }
    }

    public class BitmapDrawable : Drawable
    {
        public BitmapDrawable(Resources resources, Bitmap bitmap)
        {
            Bitmap = bitmap;
        }

        public Bitmap Bitmap { get; }

        /// <summary>
        /// This draws nothing, where Android draws the bitmap scaled into the bounds. The resources
        /// argument is also ignored.
        /// </summary>
        public override void Draw(Canvas canvas)
        {
        }
    }

    public class ShapeDrawable : Drawable
    {
        public ShapeDrawable()
        {
        }

        public ShapeDrawable(Shape shape)
        {
            Shape = shape;
        }

        public Shape Shape { get; }

        public Paint Paint { get; } = new Paint();

        public Rect Padding { get; private set; } = new Rect();

        public virtual void SetPadding(Rect padding)
        {
            Padding = padding;
        }

        public virtual void SetPadding(int left, int top, int right, int bottom)
        {
            Padding = new Rect(left, top, right, bottom);
        }

        public override void Draw(Canvas canvas)
        {
            // With no shape nothing is drawn, whereas Android's ShapeDrawable fills the bounds as
            // a plain rectangle in that case.
            Shape?.Draw(canvas, Bounds, Paint);
        }
    }
}

namespace Android.Graphics.Drawables.Shapes
{
    public abstract class Shape : Java.Lang.Object
    {
        internal abstract void Draw(Canvas canvas, Rect bounds, Paint paint);
    }

    /// <summary>A rounded rectangle; the outer radii are x and y for each corner, and the first pair rounds all four.</summary>
    public class RoundRectShape : Shape
    {
        public RoundRectShape(float[] outerRadii, RectF inset, float[] innerRadii)
        {
            // inset and innerRadii are ignored, so no inner cutout is drawn as Android would draw
            // one.
            OuterRadii = outerRadii;
        }

        public float[] OuterRadii { get; }

        internal override void Draw(Canvas canvas, Rect bounds, Paint paint)
        {
            canvas.DrawRoundRect(new RectF(bounds), OuterRadii?[0] ?? 0, OuterRadii?[1] ?? 0, paint);
        }
    }
}
