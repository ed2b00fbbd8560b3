// Stand-in for Mono.Android's Android.Views: views and view groups with measuring, layout, drawing,
// touch and click, the window's flags, menus, the layout inflater (it builds views from the
// XML layouts in an assembly's Resources/layout) and the window manager's display, with the members
// the framework's renderers and activities call; and Android.Views.InputMethods' input method manager.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace Android.Views
{
    public enum MeasureSpecMode
    {
        Unspecified = 0,
        Exactly = 0x40000000,
        AtMost = unchecked((int)0x80000000),
    }

    /// <summary>A size and a mode in one int: the mode in the top two bits.</summary>
    public static class MeasureSpec
    {
        private const int ModeMask = unchecked((int)0xC0000000);

        public static int MakeMeasureSpec(int size, MeasureSpecMode mode) => (size & ~ModeMask) | ((int)mode & ModeMask);

        public static MeasureSpecMode GetMode(int measureSpec) => (MeasureSpecMode)(measureSpec & ModeMask);

        public static int GetSize(int measureSpec) => measureSpec & ~ModeMask;
    }

    [Flags]
    public enum GravityFlags
    {
        NoGravity = 0,
        CenterHorizontal = 1,
        Left = 3,
        Right = 5,
        CenterVertical = 16,
        Top = 48,
        Bottom = 80,
        Center = 17,
    }

    public enum LayerType
    {
        None = 0,
        Software = 1,
        Hardware = 2,
    }

    public enum TextAlignment
    {
        Inherit = 0,
        Gravity = 1,
        TextStart = 2,
        TextEnd = 3,
        Center = 4,
        ViewStart = 5,
        ViewEnd = 6,
    }

    public enum TextDirection
    {
        Inherit = 0,
        FirstStrong = 1,
        AnyRtl = 2,
        Ltr = 3,
        Rtl = 4,
        Locale = 5,
    }

    [Flags]
    public enum WindowManagerFlags
    {
        KeepScreenOn = 0x80,
        Secure = 0x2000,
    }

    public enum SurfaceOrientation
    {
        Rotation0 = 0,
        Rotation90 = 1,
        Rotation180 = 2,
        Rotation270 = 3,
    }

    [Flags]
    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
        Move = 2,
        Cancel = 3,
        Mask = 0xFF,
    }

    public static class ViewConfiguration
    {
        /// <summary>How long a press lasts before it counts as a long press, in milliseconds.</summary>
        public static int LongPressTimeout => 500;
    }

    /// <summary>A touch: the point in the receiving view's coordinates and on the screen.</summary>
    public class MotionEvent : Java.Lang.Object
    {
        private MotionEvent(MotionEventActions action, float x, float y)
        {
            Action = action;
            RawX = x;
            RawY = y;
            X = x;
            Y = y;
        }

        public MotionEventActions Action { get; }

        public float RawX { get; }

        public float RawY { get; }

        private float X { get; set; }

        private float Y { get; set; }

        /// <summary>A touch at screen point (x, y).</summary>
        public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, int metaState)
        {
            return new MotionEvent(action, x, y);
        }

        public float GetX() => X;

        public float GetY() => Y;

        public void OffsetLocation(float deltaX, float deltaY)
        {
            X += deltaX;
            Y += deltaY;
        }
    }

    public partial class View : Java.Lang.Object
    {
        public class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool handled, MotionEvent e)
            {
                Handled = handled;
                Event = e;
            }

            public bool Handled { get; set; }

            public MotionEvent Event { get; }
        }

        public class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs(bool hasFocus)
            {
                HasFocus = hasFocus;
            }

            public bool HasFocus { get; }
        }

        private ViewGroup.LayoutParams layoutParameters;

        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public Resources Resources => Context.Resources;

        public int Id { get; set; }

        public string ContentDescription { get; set; }

        public ViewGroup Parent { get; internal set; }

        /// <summary>
        /// Whether the view is in a window: under an activity's content view, or under a Forms
        /// renderer, whose page Forms shows in its activity. A popup's own content is in none.
        /// </summary>
        public bool IsAttachedToWindow
        {
            get
            {
                var root = this;
                while (root.Parent != null)
                    root = root.Parent;
                return root.IsActivityContent || root is Xamarin.Forms.Platform.Android.IVisualElementRenderer;
            }
        }

        internal bool IsActivityContent { get; set; }

        public ViewGroup.LayoutParams LayoutParameters
        {
            get { return layoutParameters; }
            set { layoutParameters = value; }
        }

        public int Left { get; private set; }

        public int Top { get; private set; }

        public int Right { get; private set; }

        public int Bottom { get; private set; }

        public int Width => Right - Left;

        public int Height => Bottom - Top;

        public int MeasuredWidth { get; private set; }

        public int MeasuredHeight { get; private set; }

        public float TranslationX { get; set; }

        public float TranslationY { get; set; }

        public int PaddingLeft { get; private set; }

        public int PaddingTop { get; private set; }

        public int PaddingRight { get; private set; }

        public int PaddingBottom { get; private set; }

        public Drawable Background { get; set; }

        public bool Focusable { get; set; } = true;

        public bool Clickable { get; set; }

        public TextAlignment TextAlignment { get; set; }

        public TextDirection TextDirection { get; set; }

        public event EventHandler Click;

        public event EventHandler<TouchEventArgs> Touch;

        /// <summary>Nothing on the phone moves the focus between native views, so this is never raised.</summary>
        public event EventHandler<FocusChangeEventArgs> FocusChange { add { } remove { } }

        public float GetX() => Left + TranslationX;

        public float GetY() => Top + TranslationY;

        public void SetX(float x)
        {
            TranslationX = x - Left;
        }

        public void SetY(float y)
        {
            TranslationY = y - Top;
        }

        public ViewPropertyAnimator Animate() => new ViewPropertyAnimator(this);

        public void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left;
            PaddingTop = top;
            PaddingRight = right;
            PaddingBottom = bottom;
        }

        public void SetBackgroundColor(Color color)
        {
            Background = new ColorDrawable(color);
        }

        public void SetLayerType(LayerType layerType, Paint paint)
        {
        }

        /// <summary>Every view here is drawn when asked to (Draw), so there is nothing to mark.</summary>
        public void SetWillNotDraw(bool willNotDraw)
        {
        }

        public void Invalidate()
        {
        }

        /// <summary>Views are laid out when their renderers place them, so there is nothing to mark.</summary>
        public virtual void RequestLayout()
        {
        }

        /// <summary>The view's top-left corner on the screen: its own and its parents' positions.</summary>
        public void GetLocationOnScreen(int[] location)
        {
            float x = 0, y = 0;
            for (View v = this; v != null; v = v.Parent)
            {
                x += v.GetX();
                y += v.GetY();
            }
            location[0] = (int)x;
            location[1] = (int)y;
        }

        public View FindViewById(int id) => FindViewTraversal(id);

        public T FindViewById<T>(int id)
            where T : View
        {
            return FindViewTraversal(id) as T;
        }

        internal virtual View FindViewTraversal(int id) => id == Id ? this : null;

        public bool PerformClick()
        {
            if (Click == null)
                return false;
            Click(this, EventArgs.Empty);
            return true;
        }

        /// <summary>A touch listener takes the touch; otherwise the view's own handling does.</summary>
        public virtual bool DispatchTouchEvent(MotionEvent e)
        {
            // A listener's answer here is final; if it sets Handled to false, OnTouchEvent is not
            // called, unlike Android, where the view's own handling then runs.
            if (Touch != null)
            {
                var args = new TouchEventArgs(true, e);
                Touch(this, args);
                return args.Handled;
            }
            return OnTouchEvent(e);
        }

        public virtual bool OnTouchEvent(MotionEvent e)
        {
            if (e.Action == MotionEventActions.Up && Clickable)
                return PerformClick();
            return Clickable;
        }

        public void Measure(int widthMeasureSpec, int heightMeasureSpec)
        {
            OnMeasure(widthMeasureSpec, heightMeasureSpec);
        }

        protected void SetMeasuredDimension(int measuredWidth, int measuredHeight)
        {
            MeasuredWidth = measuredWidth;
            MeasuredHeight = measuredHeight;
        }

        /// <summary>Match-parent and fixed sizes take the spec's size; wrap-content takes the content's.</summary>
        protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            SetMeasuredDimension(
                Resolve(LayoutParameters?.Width ?? ViewGroup.LayoutParams.WrapContent, ContentWidth + PaddingLeft + PaddingRight, widthMeasureSpec),
                Resolve(LayoutParameters?.Height ?? ViewGroup.LayoutParams.WrapContent, ContentHeight + PaddingTop + PaddingBottom, heightMeasureSpec));
        }

        internal virtual int ContentWidth => 0;

        internal virtual int ContentHeight => 0;

        internal static int Resolve(int wanted, int content, int spec)
        {
            int size = MeasureSpec.GetSize(spec);
            switch (MeasureSpec.GetMode(spec))
            {
                case MeasureSpecMode.Exactly:
                    return size;
                case MeasureSpecMode.AtMost:
                    // A fixed size larger than an AtMost spec is cut to the spec here; Android's
                    // ViewGroup.getChildMeasureSpec gives a child its fixed size exactly, even
                    // past the parent's.
                    return wanted >= 0 ? Math.Min(wanted, size) : wanted == ViewGroup.LayoutParams.MatchParent ? size : Math.Min(content, size);
                default:
                    return wanted >= 0 ? wanted : content;
            }
        }

        /// <summary>Places the view in its parent; a new size raises OnSizeChanged before OnLayout.</summary>
        public void Layout(int l, int t, int r, int b)
        {
            int oldWidth = Width, oldHeight = Height;
            bool changed = l != Left || t != Top || r != Right || b != Bottom;
            Left = l;
            Top = t;
            Right = r;
            Bottom = b;
            if (r - l != oldWidth || b - t != oldHeight)
                OnSizeChanged(r - l, b - t, oldWidth, oldHeight);
            OnLayout(changed, l, t, r, b);
        }

        protected virtual void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
        }

        protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
        }

        /// <summary>Background, the view's own drawing, then its children.</summary>
        public virtual void Draw(Canvas canvas)
        {
            if (Background != null)
            {
                Background.SetBounds(0, 0, Width, Height);
                Background.Draw(canvas);
            }
            OnDraw(canvas);
            DispatchDraw(canvas);
        }

        protected virtual void OnDraw(Canvas canvas)
        {
        }

        protected virtual void DispatchDraw(Canvas canvas)
        {
        }
    }

    /// <summary>Moves a view to a position; the phone has no frames to show, so it arrives at once.</summary>
    public class ViewPropertyAnimator : Java.Lang.Object
    {
        private readonly View view;
        private float? x;
        private float? y;

        internal ViewPropertyAnimator(View view)
        {
            this.view = view;
        }

        public long Duration { get; private set; }

        public ViewPropertyAnimator X(float value)
        {
            x = value;
            return this;
        }

        public ViewPropertyAnimator Y(float value)
        {
            y = value;
            return this;
        }

        public ViewPropertyAnimator SetDuration(long duration)
        {
            Duration = duration;
            return this;
        }

        public void Start()
        {
            if (x.HasValue)
                view.SetX(x.Value);
            if (y.HasValue)
                view.SetY(y.Value);
        }
    }

    public partial class ViewGroup : View
    {
        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; set; }

            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height)
                : base(width, height)
            {
            }

            public int LeftMargin { get; set; }

            public int TopMargin { get; set; }

            public int RightMargin { get; set; }

            public int BottomMargin { get; set; }
        }

        private readonly List<View> children = new List<View>();

        public ViewGroup(Context context)
            : base(context)
        {
        }

        public int ChildCount => children.Count;

        public View GetChildAt(int index) => children[index];

        public virtual void AddView(View child)
        {
            AddView(child, children.Count);
        }

        public virtual void AddView(View child, int index)
        {
            // A child that already has a parent is moved here without an error, unlike Android,
            // which throws IllegalStateException.
            child.Parent?.RemoveView(child);
            children.Insert(index, child);
            child.Parent = this;
        }

        public void RemoveView(View child)
        {
            if (children.Remove(child))
                child.Parent = null;
        }

        /// <summary>Moves the child to the end of the list, where it is drawn last and touched first.</summary>
        public void BringChildToFront(View child)
        {
            if (children.Remove(child))
                children.Add(child);
        }

        internal override View FindViewTraversal(int id)
        {
            return base.FindViewTraversal(id) ?? children.Select(c => c.FindViewTraversal(id)).FirstOrDefault(v => v != null);
        }

        /// <summary>The topmost child under the point takes the touch, in its own coordinates.</summary>
        public override bool DispatchTouchEvent(MotionEvent e)
        {
            for (int i = children.Count - 1; i >= 0; i--)
            {
                var child = children[i];
                float x = e.GetX(), y = e.GetY();
                if (x >= child.GetX() && x < child.GetX() + child.Width && y >= child.GetY() && y < child.GetY() + child.Height)
                {
                    e.OffsetLocation(-child.GetX(), -child.GetY());
                    bool handled = child.DispatchTouchEvent(e);
                    e.OffsetLocation(child.GetX(), child.GetY());
                    if (handled)
                        return true;
                }
            }
            return base.DispatchTouchEvent(e);
        }

        /// <summary>Children are measured against this view's size; the group wraps the largest child.</summary>
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            // Android's ViewGroup measures no children in its default OnMeasure; this stub
            // measures every child, and for wrap-content it measures itself again to wrap the
            // largest child.
            base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
            foreach (var child in children)
                MeasureChild(child, MeasuredWidth, MeasuredHeight);
            if (LayoutParameters == null || LayoutParameters.Width == LayoutParams.WrapContent || LayoutParameters.Height == LayoutParams.WrapContent)
            {
                base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
            }
        }

        internal override int ContentWidth => children.Select(c => c.MeasuredWidth).DefaultIfEmpty(0).Max();

        internal override int ContentHeight => children.Select(c => c.MeasuredHeight).DefaultIfEmpty(0).Max();

        internal static void MeasureChild(View child, int width, int height)
        {
            child.Measure(MeasureSpec.MakeMeasureSpec(width, MeasureSpecMode.AtMost), MeasureSpec.MakeMeasureSpec(height, MeasureSpecMode.AtMost));
        }

        /// <summary>Each child at the group's top-left at its measured size; layouts override this.</summary>
        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            // Android's ViewGroup.onLayout is abstract; here the group's default places each child
            // at the padding corner.
            foreach (var child in children)
            {
                MeasureChild(child, r - l, b - t);
                child.Layout(PaddingLeft, PaddingTop, PaddingLeft + child.MeasuredWidth, PaddingTop + child.MeasuredHeight);
            }
        }

        protected override void DispatchDraw(Canvas canvas)
        {
            foreach (var child in children.ToList())
            {
                canvas.Save();
                canvas.Translate(child.GetX(), child.GetY());
                child.Draw(canvas);
                canvas.Restore();
            }
        }
    }

    public interface IMenuItem
    {
        int ItemId { get; }

        bool IsVisible { get; }

        Java.Lang.ICharSequence TitleFormatted { get; }

        IMenuItem SetVisible(bool visible);
    }

    public interface IMenu
    {
        int Size();

        IMenuItem Add(string title);

        IMenuItem GetItem(int index);

        void Clear();

        bool PerformIdentifierAction(int id, int flags);

        void Close();
    }

    /// <summary>A window shown with no window of the app's to go in.</summary>
    public class WindowManagerBadTokenException : Android.Util.AndroidException
    {
        public WindowManagerBadTokenException(string message)
            : base("android.view.WindowManager$BadTokenException", message)
        {
        }
    }

    /// <summary>A window's state the activity sets: its flags.</summary>
    public class Window : Java.Lang.Object
    {
        public WindowManagerFlags Flags { get; private set; }

        public void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask)
        {
            Flags = (Flags & ~mask) | (flags & mask);
        }
    }

    public class Display : Java.Lang.Object
    {
        public SurfaceOrientation Rotation { get; internal set; }
    }

    public interface IWindowManager : Android.Runtime.IJavaObject
    {
        Display DefaultDisplay { get; }
    }

    /// <summary>Builds views from a layout in an assembly's Resources/layout, by element name.</summary>
    public class LayoutInflater : Java.Lang.Object
    {
        private readonly Context context;

        internal LayoutInflater(Context context)
        {
            this.context = context;
        }

        public View Inflate(int resource, ViewGroup root)
        {
            XDocument layout = context.Resources.GetLayout(resource);
            var view = Create(layout.Root);
            // With a root, this returns the new view, unlike Android, whose Inflate(resource,
            // root) attaches the view and then returns the root.
            root?.AddView(view);
            return view;
        }

        private View Create(XElement element)
        {
            XNamespace android = "http://schemas.android.com/apk/res/android";
            string name = element.Name.LocalName;
            Type type = Type.GetType("Android.Widget." + name) ?? Type.GetType("Android.Views." + name);
            var view = (View)Activator.CreateInstance(type, context);
            // A missing layout_width or layout_height becomes wrap-content here; Android's
            // inflater throws when either is absent.
            view.LayoutParameters = new ViewGroup.LayoutParams(Size((string)element.Attribute(android + "layout_width")), Size((string)element.Attribute(android + "layout_height")));
            string id = (string)element.Attribute(android + "id");
            if (id != null)
                view.Id = context.Resources.GetIdentifier(id.Substring(id.IndexOf('/') + 1), "id", context.PackageName);
            // Only id, background, orientation, text and textColor are read here; every other
            // attribute is ignored.
            string background = (string)element.Attribute(android + "background");
            if (background != null)
                view.SetBackgroundColor(Color.ParseColor(background));
            if (view is Android.Widget.LinearLayout linear)
                linear.Orientation = (string)element.Attribute(android + "orientation") == "vertical" ? Android.Widget.Orientation.Vertical : Android.Widget.Orientation.Horizontal;
            if (view is Android.Widget.TextView text)
            {
                text.Text = (string)element.Attribute(android + "text") ?? string.Empty;
                string textColor = (string)element.Attribute(android + "textColor");
                if (textColor != null)
                    text.SetTextColor(Color.ParseColor(textColor));
            }
            if (view is ViewGroup group)
            {
                foreach (var child in element.Elements())
                    group.AddView(Create(child));
            }
            return view;
        }

        private int Size(string value)
        {
            if (value == null || value == "wrap_content")
                return ViewGroup.LayoutParams.WrapContent;
            if (value == "match_parent" || value == "fill_parent")
                return ViewGroup.LayoutParams.MatchParent;
            // Only dp, px and unitless numbers are understood here; Android's inflater also
            // accepts dip, sp, pt, in and mm.
            return (int)(float.Parse(value.Replace("dp", string.Empty).Replace("px", string.Empty), System.Globalization.CultureInfo.InvariantCulture)
                * (value.EndsWith("dp") ? context.Resources.DisplayMetrics.Density : 1));
        }
    }
}

namespace Android.Views.InputMethods
{
    /// <summary>The phone's keyboard service.</summary>
    public partial class InputMethodManager : Java.Lang.Object
    {
        internal InputMethodManager()
        {
        }
    }
}
