// Stand-in for Mono.Android's Android.Widget: text views, buttons, images, the layouts (linear,
// relative, frame, table, scroll), the list view with its array adapter, and the popup window and
// popup menu, with the members the framework's renderers and activities call. Text is measured at
// about half an em a character on one line. Also Android.Text (input types, ellipsizing, key
// listeners) and Android.Util's display metrics and dimension units.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    /// <summary>
    /// Imitates Android's widgets, text settings and display units closely enough for views to be
    /// built, measured and laid out off a device. Text views take their size from the text length
    /// and the text size in pixels, and linear and relative layouts place each child from its
    /// measured size. Popup windows and menus register with the current phone while they are shown.
    /// Sizes given in dp, sp, pt, in or mm become pixels through TypedValue.ApplyDimension, using
    /// the context's display metrics.
    /// </summary>
    public enum Orientation
    {
        Horizontal = 0,
        Vertical = 1,
    }

    public enum ChoiceMode
    {
        None = 0,
        Single = 1,
        Multiple = 2,
    }

    public enum LayoutRules
    {
        AlignParentLeft = 9,
        AlignParentTop = 10,
        AlignParentRight = 11,
        AlignParentBottom = 12,
    }

    public partial class TextView : View
    {
        public enum BufferType
        {
            Normal = 0,
            Spannable = 1,
            Editable = 2,
        }

        private string text = string.Empty;
        private float textSizePx;

        public TextView(Context context)
            : base(context)
        {
            textSizePx = TypedValue.ApplyDimension(ComplexUnitType.Sp, 14, context.Resources.DisplayMetrics);
        }

        public string Text
        {
            get { return text; }
            set
            {
                text = value ?? string.Empty;
            }
        }

        /// <summary>The text size in scaled pixels when set, in pixels when read, as on Android.</summary>
        public float TextSize
        {
            get { return textSizePx; }
            set { SetTextSize(ComplexUnitType.Sp, value); }
        }

        public Color CurrentTextColor { get; private set; } = Color.Black;

        public Typeface Typeface { get; private set; } = Typeface.Default;

        public TypefaceStyle TypefaceStyle { get; private set; }

        public bool IsSingleLine { get; private set; }

        public int MaxLines { get; private set; } = int.MaxValue;

        public TextUtils.TruncateAt Ellipsize { get; set; }

        public bool IsAllCaps { get; private set; }

        public InputTypes InputType { get; set; } = InputTypes.ClassText;

        public GravityFlags Gravity { get; set; } = GravityFlags.Top | GravityFlags.Left;

        public Android.Text.Method.IKeyListener KeyListener { get; set; }

        /// <summary>
        /// The buffer type is ignored here, while Android uses it to decide whether the stored text
        /// is spannable or editable.
        /// </summary>
        public void SetText(string value, BufferType type)
        {
            Text = value;
        }

        public void SetTextSize(ComplexUnitType unit, float size)
        {
            textSizePx = TypedValue.ApplyDimension(unit, size, Context.Resources.DisplayMetrics);
        }

        public void SetTextColor(Color color)
        {
            CurrentTextColor = color;
        }

        public void SetTypeface(Typeface typeface, TypefaceStyle style)
        {
            Typeface = typeface;
            TypefaceStyle = style;
        }

        public void SetSingleLine(bool singleLine)
        {
            IsSingleLine = singleLine;
        }

        public void SetMaxLines(int maxLines)
        {
            MaxLines = maxLines;
        }

        public void SetAllCaps(bool allCaps)
        {
            IsAllCaps = allCaps;
        }

        /// <summary>Fixes the view's width in pixels.</summary>
        public void SetWidth(int pixels)
        {
            // This stub replaces the layout parameters with a plain ViewGroup.LayoutParams, which
            // drops any margins. Android's TextView.setWidth instead fixes the minimum and maximum
            // width and leaves the layout parameters alone.
            LayoutParameters = new ViewGroup.LayoutParams(pixels, LayoutParameters?.Height ?? ViewGroup.LayoutParams.WrapContent);
        }

        internal override int ContentWidth => (int)Math.Ceiling(Text.Length * textSizePx / 2);

        internal override int ContentHeight => (int)Math.Ceiling(textSizePx * 1.2);
    }

    public partial class EditText : TextView
    {
        public EditText(Context context)
            : base(context)
        {
            Clickable = true;
        }
    }

    public partial class Button : TextView
    {
        public Button(Context context)
            : base(context)
        {
            Clickable = true;
            Gravity = GravityFlags.Center;
        }
    }

    public partial class ImageView : View
    {
        public ImageView(Context context)
            : base(context)
        {
        }

        public Drawable Drawable { get; private set; }

        public void SetImageDrawable(Drawable drawable)
        {
            Drawable = drawable;
        }

        public void SetImageBitmap(Bitmap bitmap)
        {
            Drawable = bitmap == null ? null : new BitmapDrawable(Resources, bitmap);
        }

        /// <summary>
        /// Only a bitmap drawable gives a size here, and any other drawable counts as zero. Android
        /// uses the drawable's intrinsic size.
        /// </summary>
        internal override int ContentWidth => (Drawable as BitmapDrawable)?.Bitmap.Width ?? 0;

        internal override int ContentHeight => (Drawable as BitmapDrawable)?.Bitmap.Height ?? 0;
    }

    /// <summary>Children one after another, across or down, each at its measured size; match-parent fills the rest.</summary>
    public partial class LinearLayout : ViewGroup
    {
        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height)
                : base(width, height)
            {
            }
        }

        public LinearLayout(Context context)
            : base(context)
        {
        }

        public Orientation Orientation { get; set; }

        public GravityFlags Gravity { get; private set; }

        public void SetGravity(GravityFlags gravity)
        {
            Gravity = gravity;
        }

        internal override int ContentWidth => Orientation == Orientation.Horizontal ? Sum(c => c.MeasuredWidth) : base.ContentWidth;

        internal override int ContentHeight => Orientation == Orientation.Vertical ? Sum(c => c.MeasuredHeight) : base.ContentHeight;

        private int Sum(Func<View, int> size) => Enumerable.Range(0, ChildCount).Sum(i => size(GetChildAt(i)));

        /// <summary>
        /// The gravity set through SetGravity is never read during layout here, unlike Android,
        /// where it moves the children inside the layout.
        /// </summary>
        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            int x = PaddingLeft, y = PaddingTop;
            for (int i = 0; i < ChildCount; i++)
            {
                var child = GetChildAt(i);
                var margins = child.LayoutParameters as MarginLayoutParams;
                x += margins?.LeftMargin ?? 0;
                y += margins?.TopMargin ?? 0;
                MeasureChild(child, r - l - x, b - t - y);
                int width = Orientation == Orientation.Vertical && child.LayoutParameters?.Width == LayoutParams.MatchParent ? r - l - x - (margins?.RightMargin ?? 0) : child.MeasuredWidth;
                int height = Orientation == Orientation.Horizontal && child.LayoutParameters?.Height == LayoutParams.MatchParent ? b - t - y - (margins?.BottomMargin ?? 0) : child.MeasuredHeight;
                child.Layout(x, y, x + width, y + height);
                if (Orientation == Orientation.Horizontal)
                {
                    x += width + (margins?.RightMargin ?? 0);
                    y = PaddingTop;
                }
                else
                {
                    y += height + (margins?.BottomMargin ?? 0);
                    x = PaddingLeft;
                }
            }
        }
    }

    /// <summary>Children at the top-left, or against the right edge when their rules say so.</summary>
    public partial class RelativeLayout : ViewGroup
    {
        public new class LayoutParams : MarginLayoutParams
        {
            private readonly HashSet<LayoutRules> rules = new HashSet<LayoutRules>();

            public LayoutParams(int width, int height)
                : base(width, height)
            {
            }

            public void AddRule(LayoutRules verb)
            {
                rules.Add(verb);
            }

            internal bool Has(LayoutRules verb) => rules.Contains(verb);
        }

        public RelativeLayout(Context context)
            : base(context)
        {
        }

        /// <summary>
        /// This stub honours only AlignParentRight and ignores padding, margins and every other
        /// rule. Android also applies AlignParentBottom and the remaining rules.
        /// </summary>
        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            for (int i = 0; i < ChildCount; i++)
            {
                var child = GetChildAt(i);
                MeasureChild(child, r - l, b - t);
                int x = (child.LayoutParameters as LayoutParams)?.Has(LayoutRules.AlignParentRight) == true ? r - l - child.MeasuredWidth : 0;
                child.Layout(x, 0, x + child.MeasuredWidth, child.MeasuredHeight);
            }
        }
    }

    public partial class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context)
            : base(context)
        {
        }
    }

    public partial class ScrollView : FrameLayout
    {
        public ScrollView(Context context)
            : base(context)
        {
        }
    }

    public partial class TableLayout : LinearLayout
    {
        public TableLayout(Context context)
            : base(context)
        {
            Orientation = Orientation.Vertical;
        }
    }

    public partial class TableRow : LinearLayout
    {
        public TableRow(Context context)
            : base(context)
        {
            Orientation = Orientation.Horizontal;
        }
    }

    public interface IListAdapter
    {
        int Count { get; }

        Java.Lang.Object GetItem(int position);
    }

    public partial class ArrayAdapter : Java.Lang.Object, IListAdapter
    {
        private readonly List<object> items;

        public ArrayAdapter(Context context, int textViewResourceId, IList objects)
        {
            items = objects?.Cast<object>().ToList() ?? new List<object>();
        }

        public int Count => items.Count;

        public Java.Lang.Object GetItem(int position) => new Java.Lang.String(items[position]?.ToString());
    }

    public abstract partial class AdapterView : ViewGroup
    {
        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id)
            {
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public AdapterView Parent { get; }

            public View View { get; }

            public int Position { get; }

            public long Id { get; }
        }

        protected AdapterView(Context context)
            : base(context)
        {
        }

        public event EventHandler<ItemClickEventArgs> ItemClick;

        public bool PerformItemClick(View view, int position, long id)
        {
            if (ItemClick == null)
                return false;
            ItemClick(this, new ItemClickEventArgs(this, view, position, id));
            return true;
        }
    }

    public partial class ListView : AdapterView
    {
        public ListView(Context context)
            : base(context)
        {
        }

        public IListAdapter Adapter { get; set; }

        public ChoiceMode ChoiceMode { get; set; }
    }

    /// <summary>A floating window over the screen; showing it adds its view to the phone's window manager.</summary>
    public partial class PopupWindow : Java.Lang.Object
    {
        public PopupWindow(View contentView, int width, int height)
            : this(contentView, width, height, false)
        {
        }

        public PopupWindow(View contentView, int width, int height, bool focusable)
        {
            ContentView = contentView;
            Width = width;
            Height = height;
            Focusable = focusable;
        }

        public View ContentView { get; }

        public int Width { get; set; }

        public int Height { get; set; }

        public bool Focusable { get; }

        public bool OutsideTouchable { get; set; }

        public bool IsShowing { get; private set; }

        public Drawable Background { get; private set; }

        public GravityFlags Gravity { get; private set; }

        public int X { get; private set; }

        public int Y { get; private set; }

        public void SetBackgroundDrawable(Drawable background)
        {
            Background = background;
        }

        /// <summary>Shows the window at (x, y) from the gravity's edges; parent only lends its window, so it must be in one.</summary>
        public void ShowAtLocation(View parent, GravityFlags gravity, int x, int y)
        {
            if (!parent.IsAttachedToWindow)
                throw new WindowManagerBadTokenException("Unable to add window -- token null is not valid; is your activity running?");
            Gravity = gravity;
            Update(x, y, -1, -1);
            IsShowing = true;
            AndroidDevice.Phone.Current.ShowWindow(this);
        }

        /// <summary>Moves the window; -1 keeps a size as it is.</summary>
        public void Update(int x, int y, int width, int height)
        {
            // The position and size change even while the window is hidden. On Android, update
            // does nothing unless the window is showing.
            X = x;
            Y = y;
            if (width >= 0)
                Width = width;
            if (height >= 0)
                Height = height;
        }

        public void Dismiss()
        {
            // This stub hides the window even if it was not showing, while Android's dismiss
            // returns early in that case.
            IsShowing = false;
            AndroidDevice.Phone.Current.HideWindow(this);
        }
    }

    /// <summary>A menu of titled items under an anchor; picking one raises MenuItemClick.</summary>
    public partial class PopupMenu : Java.Lang.Object
    {
        public class MenuItemClickEventArgs : EventArgs
        {
            public MenuItemClickEventArgs(bool handled, IMenuItem item)
            {
                Handled = handled;
                Item = item;
            }

            public bool Handled { get; set; }

            public IMenuItem Item { get; }
        }

        public PopupMenu(Context context, View anchor, GravityFlags gravity)
        {
            // The gravity argument is ignored here, while Android uses it to place the menu
            // against the anchor.
            Anchor = anchor;
            Menu = new PopupMenuMenu(this);
        }

        public View Anchor { get; }

        public IMenu Menu { get; }

        public bool IsShowing { get; internal set; }

        public event EventHandler<MenuItemClickEventArgs> MenuItemClick;

        public void Show()
        {
            IsShowing = true;
            AndroidDevice.Phone.Current.ShowWindow(this);
        }

        public void Dismiss()
        {
            Menu.Close();
        }

        /// <summary>The user picks the item: the listener hears of it, then the menu closes unless handled otherwise.</summary>
        internal void Pick(IMenuItem item)
        {
            // The menu stays showing after a pick here, while on Android choosing an item closes
            // the menu.
            MenuItemClick?.Invoke(this, new MenuItemClickEventArgs(true, item));
        }

        private sealed class PopupMenuMenu : IMenu
        {
            private readonly PopupMenu owner;
            private readonly List<IMenuItem> items = new List<IMenuItem>();

            internal PopupMenuMenu(PopupMenu owner)
            {
                this.owner = owner;
            }

            public int Size() => items.Count;

            public IMenuItem Add(string title)
            {
                // Each item's id is its index here, so the first item gets 0, the second 1, and so
                // on. On Android, Menu.add(title) gives every item the id 0.
                var item = new MenuItem(items.Count, title);
                items.Add(item);
                return item;
            }

            public IMenuItem GetItem(int index) => items[index];

            public void Clear()
            {
                items.Clear();
            }

            public bool PerformIdentifierAction(int id, int flags)
            {
                var item = items.FirstOrDefault(i => i.ItemId == id && i.IsVisible);
                if (item == null || !owner.IsShowing)
                    return false;
                owner.Pick(item);
                return true;
            }

            public void Close()
            {
                owner.IsShowing = false;
                AndroidDevice.Phone.Current.HideWindow(owner);
            }
        }

        private sealed class MenuItem : IMenuItem
        {
            private readonly string title;

            internal MenuItem(int id, string title)
            {
                ItemId = id;
                this.title = title;
            }

            public int ItemId { get; }

            public bool IsVisible { get; private set; } = true;

            public Java.Lang.ICharSequence TitleFormatted => new Java.Lang.String(title);

            public IMenuItem SetVisible(bool visible)
            {
                IsVisible = visible;
                return this;
            }
        }
    }

    public partial class TimePicker : FrameLayout
    {
        public TimePicker(Context context)
            : base(context)
        {
        }

        public int Hour { get; set; }

        public int Minute { get; set; }
    }
}

namespace Android.Text
{
    [Flags]
    public enum InputTypes
    {
        Null = 0,
        ClassText = 1,
        TextFlagCapCharacters = 0x1000,
        TextFlagCapWords = 0x2000,
        TextFlagCapSentences = 0x4000,
        TextFlagNoSuggestions = 0x80000,
        MaskVariation = 0xff0,
        TextVariationPassword = 0x80,
        TextVariationVisiblePassword = 0x90,
    }

    public static class TextUtils
    {
        public enum TruncateAt
        {
            None = 0,
            Start = 1,
            Middle = 2,
            End = 3,
        }
    }
}

namespace Android.Text.Method
{
    public interface IKeyListener
    {
    }
}

namespace Android.Util
{
    public enum ComplexUnitType
    {
        Px = 0,
        Dip = 1,
        Sp = 2,
        Pt = 3,
        In = 4,
        Mm = 5,
    }

    /// <summary>The screen's size and density; a point is 1/72 inch at 160 dots an inch per unit of density.</summary>
    public class DisplayMetrics : Java.Lang.Object
    {
        public int WidthPixels { get; set; }

        public int HeightPixels { get; set; }

        public float Density { get; set; }

        public float ScaledDensity { get; set; }

        /// <summary>
        /// Here Xdpi is derived from Density, so a density of 2 gives 320. On Android, xdpi is the
        /// screen's measured density and is separate from Density.
        /// </summary>
        public float Xdpi => 160 * Density;
    }

    public static class TypedValue
    {
        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics)
        {
            switch (unit)
            {
                case ComplexUnitType.Dip:
                    return value * metrics.Density;
                case ComplexUnitType.Sp:
                    return value * metrics.ScaledDensity;
                case ComplexUnitType.Pt:
                    return value * metrics.Xdpi / 72;
                case ComplexUnitType.In:
                    return value * metrics.Xdpi;
                case ComplexUnitType.Mm:
                    return value * metrics.Xdpi / 25.4f;
                default:
                    return value;
            }
        }
    }
}
