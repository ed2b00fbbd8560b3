// Stand-in for Xamarin.Forms.Platform.Android's renderer side: the export attributes, renderers that
// turn Forms elements into the phone's views (visual element, view, box, label, button, entry, image,
// page and tabbed page renderers, and the cell renderers), Platform.CreateRenderer through the
// Registrar, platform effects attached by the renderers, Forms.ViewInitialized, ToAndroid() for
// colours and ResourceManager.GetDrawable. A renderer lays its view out at its element's bounds in
// pixels, and packages the renderers of its element's children.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using AColor = Android.Graphics.Color;
using AView = Android.Views.View;

[assembly: ExportRenderer(typeof(BoxView), typeof(BoxRenderer))]
[assembly: ExportRenderer(typeof(Label), typeof(LabelRenderer))]
[assembly: ExportRenderer(typeof(Xamarin.Forms.Button), typeof(ButtonRenderer))]
[assembly: ExportRenderer(typeof(Entry), typeof(EntryRenderer))]
[assembly: ExportRenderer(typeof(Image), typeof(ImageRenderer))]
[assembly: ExportRenderer(typeof(Page), typeof(PageRenderer))]
[assembly: ExportRenderer(typeof(TabbedPage), typeof(TabbedRenderer))]
[assembly: ExportCell(typeof(ViewCell), typeof(ViewCellRenderer))]

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target)
            : base(handler, target)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportCellAttribute : HandlerAttribute
    {
        public ExportCellAttribute(Type handler, Type target)
            : base(handler, target)
        {
        }
    }

    public class ViewInitializedEventArgs : EventArgs
    {
        public VisualElement View { get; internal set; }

        public AView NativeView { get; internal set; }
    }

    public static partial class Forms
    {
        /// <summary>Raised when a renderer has made the native view of an element.</summary>
        public static event EventHandler<ViewInitializedEventArgs> ViewInitialized;

        internal static void SendViewInitialized(VisualElement element, AView nativeView)
        {
            ViewInitialized?.Invoke(element, new ViewInitializedEventArgs { View = element, NativeView = nativeView });
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public static class ColorExtensions
    {
        /// <summary>The colour as Android's; Color.Default is transparent.</summary>
        public static AColor ToAndroid(this Color self)
        {
            if (self.IsDefault)
                return AColor.Transparent;
            return new AColor((byte)(255 * self.R), (byte)(255 * self.G), (byte)(255 * self.B), (byte)(255 * self.A));
        }
    }

    public static partial class ResourceManager
    {
        /// <summary>The drawable of an image file name such as "photo.png" in the app's resources, or null.</summary>
        public static Drawable GetDrawable(this Resources resource, string name)
        {
            int id = GetDrawableByName(name);
            return id == 0 ? null : resource.GetDrawable(id);
        }
    }

    public class ElementChangedEventArgs<TElement> : EventArgs
        where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }

        public TElement NewElement { get; }
    }

    public interface IVisualElementRenderer : IRegisterable
    {
        VisualElement Element { get; }

        AView View { get; }

        ViewGroup ViewGroup { get; }

        void SetElement(VisualElement element);

        void UpdateLayout();
    }

    public class Platform
    {
        public static readonly BindableProperty RendererProperty = BindableProperty.CreateAttached("Renderer", typeof(IVisualElementRenderer), typeof(Platform), null);

        public static IVisualElementRenderer GetRenderer(VisualElement bindable)
        {
            return (IVisualElementRenderer)bindable.GetValue(RendererProperty);
        }

        public static void SetRenderer(VisualElement bindable, IVisualElementRenderer value)
        {
            bindable.SetValue(RendererProperty, value);
        }

        /// <summary>The renderer exported for the element's type (or its nearest base type) on the element.</summary>
        public static IVisualElementRenderer CreateRenderer(VisualElement element)
        {
            var renderer = Registrar.Registered.GetHandlerForObject<IVisualElementRenderer>(element) ?? new DefaultRenderer();
            renderer.SetElement(element);
            return renderer;
        }
    }

    public abstract class PlatformEffect : PlatformEffect<ViewGroup, AView>
    {
    }

    public abstract class VisualElementRenderer<TElement> : ViewGroup, IVisualElementRenderer, IEffectControlProvider
        where TElement : VisualElement
    {
        private readonly List<IVisualElementRenderer> childRenderers = new List<IVisualElementRenderer>();

        protected VisualElementRenderer(Context context)
            : base(context)
        {
        }

        protected VisualElementRenderer()
            : this(Forms.Context)
        {
        }

        public TElement Element { get; private set; }

        VisualElement IVisualElementRenderer.Element => Element;

        public AView View => this;

        public ViewGroup ViewGroup => this;

        /// <summary>The view effects and ViewInitialized see as the element's native view.</summary>
        internal virtual AView NativeView => this;

        void IVisualElementRenderer.SetElement(VisualElement element)
        {
            SetElement((TElement)element);
        }

        public void SetElement(TElement element)
        {
            var old = Element;
            if (old != null)
            {
                old.PropertyChanged -= OnElementPropertyChanged;
                old.EffectControlProvider = null;
            }
            Element = element;
            if (element != null)
                element.PropertyChanged += OnElementPropertyChanged;
            OnElementChanged(new ElementChangedEventArgs<TElement>(old, element));
            if (element == null)
                return;
            PackageChildren();
            element.EffectControlProvider = this;
            Forms.SendViewInitialized(element, NativeView);
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e)
        {
        }

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        void IEffectControlProvider.RegisterEffect(Effect effect)
        {
            if (effect is PlatformEffect platformEffect)
            {
                platformEffect.SetContainer(this);
                platformEffect.SetControl(NativeView);
            }
        }

        /// <summary>Places the view at its element's bounds, in pixels.</summary>
        public void UpdateLayout()
        {
            if (Element == null)
                return;
            float density = Context.Resources.DisplayMetrics.Density;
            var bounds = Element.Bounds;
            Layout((int)(bounds.X * density), (int)(bounds.Y * density),
                (int)((bounds.X + Math.Max(bounds.Width, 0)) * density), (int)((bounds.Y + Math.Max(bounds.Height, 0)) * density));
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            foreach (var child in childRenderers)
                child.UpdateLayout();
        }

        private void PackageChildren()
        {
            foreach (var child in childRenderers)
                RemoveView(child.View);
            childRenderers.Clear();
            foreach (var element in ((IElementController)Element).LogicalChildren.OfType<VisualElement>())
            {
                var renderer = Platform.CreateRenderer(element);
                Platform.SetRenderer(element, renderer);
                childRenderers.Add(renderer);
                AddView(renderer.View);
            }
        }
    }

    public class DefaultRenderer : VisualElementRenderer<VisualElement>
    {
    }

    /// <summary>A renderer whose element shows as one native control filling the renderer.</summary>
    public abstract class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView>
        where TView : View
        where TNativeView : AView
    {
        protected ViewRenderer(Context context)
            : base(context)
        {
        }

        protected ViewRenderer()
        {
        }

        public TNativeView Control { get; private set; }

        internal override AView NativeView => (AView)Control ?? this;

        protected void SetNativeControl(TNativeView control)
        {
            if (Control != null)
                RemoveView(Control);
            Control = control;
            AddView(control);
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            if (Control == null)
            {
                base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
                return;
            }
            Control.Measure(widthMeasureSpec, heightMeasureSpec);
            SetMeasuredDimension(Control.MeasuredWidth, Control.MeasuredHeight);
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            base.OnLayout(changed, l, t, r, b);
            if (Control != null)
            {
                Control.Measure(MeasureSpec.MakeMeasureSpec(r - l, MeasureSpecMode.Exactly), MeasureSpec.MakeMeasureSpec(b - t, MeasureSpecMode.Exactly));
                Control.Layout(0, 0, r - l, b - t);
            }
        }
    }

    public class BoxRenderer : VisualElementRenderer<BoxView>
    {
    }

    public class PageRenderer : VisualElementRenderer<Page>
    {
    }

    /// <summary>Shows the page's children as the activity's action bar tabs, titled by the pages.</summary>
    public class TabbedRenderer : VisualElementRenderer<TabbedPage>
    {
        protected override void OnElementChanged(ElementChangedEventArgs<TabbedPage> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement == null || !(Context is global::Android.App.Activity activity))
                return;
            activity.ActionBar.RemoveAllTabs();
            foreach (var page in e.NewElement.Children)
                activity.ActionBar.AddTab(activity.ActionBar.NewTab().SetText(page.Title));
        }
    }

    public class LabelRenderer : ViewRenderer<Label, TextView>
    {
        /// <summary>
        /// Only the text, font size and text colour reach the TextView. The Forms renderer also
        /// applies font attributes, text alignment and line break mode, which this stub leaves at
        /// the TextView's defaults.
        /// </summary>
        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement == null)
                return;
            if (Control == null)
                SetNativeControl(new TextView(Context));
            Control.Text = Element.Text;
            UpdateFont();
            if (!Element.TextColor.IsDefault)
                Control.SetTextColor(Element.TextColor.ToAndroid());
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == Label.TextProperty.PropertyName)
                Control.Text = Element.Text;
            else if (e.PropertyName == Label.FontSizeProperty.PropertyName)
                UpdateFont();
            else if (e.PropertyName == Label.TextColorProperty.PropertyName)
                Control.SetTextColor(Element.TextColor.ToAndroid());
        }

        private void UpdateFont()
        {
            if (Element.FontSize > 0)
                Control.SetTextSize(ComplexUnitType.Sp, (float)Element.FontSize);
        }
    }

    /// <summary>A native button whose clicks click the Forms button.</summary>
    public class ButtonRenderer : ViewRenderer<Xamarin.Forms.Button, global::Android.Widget.Button>
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Button> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement == null)
                return;
            if (Control == null)
            {
                SetNativeControl(new global::Android.Widget.Button(Context));
                Control.Click += (sender, args) => ((IButtonController)Element)?.SendClicked();
            }
            // Only the text is copied. The Forms renderer also applies text colour, font, image
            // and border properties.
            Control.Text = Element.Text;
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == Xamarin.Forms.Button.TextProperty.PropertyName)
                Control.Text = Element.Text;
        }
    }

    /// <summary>An edit text whose typing sets the entry's text.</summary>
    public class EntryRenderer : ViewRenderer<Entry, EditText>
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement == null)
                return;
            if (Control == null)
                SetNativeControl(new EditText(Context) { InputType = Element.IsPassword ? InputTypes.ClassText | InputTypes.TextVariationPassword : InputTypes.ClassText });
            Control.Text = Element.Text;
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == Entry.TextProperty.PropertyName && Control.Text != (Element.Text ?? string.Empty))
                Control.Text = Element.Text;
        }
    }

    public class ImageRenderer : ViewRenderer<Image, ImageView>
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Image> e)
        {
            base.OnElementChanged(e);
            // Source is never loaded, so the ImageView stays empty. The Forms renderer loads the
            // image from the element's Source.
            if (e.NewElement != null && Control == null)
                SetNativeControl(new ImageView(Context));
        }
    }

    /// <summary>Makes the native row of a cell.</summary>
    public class CellRenderer : IRegisterable
    {
        public AView GetCell(Cell item, AView convertView, ViewGroup parent, Context context)
        {
            return GetCellCore(item, convertView, parent, context);
        }

        protected virtual AView GetCellCore(Cell item, AView convertView, ViewGroup parent, Context context)
        {
            return new TextView(context) { Text = (item as TextCell)?.Text ?? string.Empty };
        }
    }

    /// <summary>A view cell's row is its view's renderer.</summary>
    public class ViewCellRenderer : CellRenderer
    {
        protected override AView GetCellCore(Cell item, AView convertView, ViewGroup parent, Context context)
        {
            // A new renderer is made on every call and convertView is ignored. The Forms
            // ViewCellRenderer reuses the container of a recycled row.
            var view = ((ViewCell)item).View;
            var renderer = Platform.CreateRenderer(view);
            Platform.SetRenderer(view, renderer);
            return renderer.View;
        }
    }
}
