using Xamarin.Forms;

namespace Cylavia.CC.EMF.Framework.CustomControls
{
    /// <summary>
    /// A tabbed page whose tab bar takes the page's background colour and whose tab titles use
    /// FontSize (points) and TextColor (white when left at Default).
    /// </summary>
    public class EMFTabbedPage : TabbedPage
    {
        public static readonly BindableProperty FontSizeProperty =
            BindableProperty.Create(nameof(FontSize), typeof(float), typeof(EMFTabbedPage), 8f);

        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(EMFTabbedPage), Color.Default);

        public float FontSize
        {
            get { return (float)GetValue(FontSizeProperty); }
            set { SetValue(FontSizeProperty, value); }
        }

        public Color TextColor
        {
            get { return (Color)GetValue(TextColorProperty); }
            set { SetValue(TextColorProperty, value); }
        }
    }
}
