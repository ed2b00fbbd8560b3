using Xamarin.Forms;

namespace Cylavia.CC.EMF.Framework.CustomControls
{
    /// <summary>
    /// A one-line label whose font shrinks, down to MinimumFontSize, until text longer than
    /// CharacterLimit fits its width, or WidthPercentage of the display width when that is set.
    /// </summary>
    public class EMFSmartFontLabel : Label
    {
        public static readonly BindableProperty MinimumFontSizeProperty =
            BindableProperty.Create(nameof(MinimumFontSize), typeof(double), typeof(EMFSmartFontLabel), 0.0);

        public static readonly BindableProperty CharacterLimitProperty =
            BindableProperty.Create(nameof(CharacterLimit), typeof(int), typeof(EMFSmartFontLabel), 0);

        public static readonly BindableProperty WidthPercentageProperty =
            BindableProperty.Create(nameof(WidthPercentage), typeof(double), typeof(EMFSmartFontLabel), 0.0);

        public double MinimumFontSize
        {
            get { return (double)GetValue(MinimumFontSizeProperty); }
            set { SetValue(MinimumFontSizeProperty, value); }
        }

        public int CharacterLimit
        {
            get { return (int)GetValue(CharacterLimitProperty); }
            set { SetValue(CharacterLimitProperty, value); }
        }

        public double WidthPercentage
        {
            get { return (double)GetValue(WidthPercentageProperty); }
            set { SetValue(WidthPercentageProperty, value); }
        }
    }
}
