/*
 * Extends Button with bindable properties that describe a popover; the popup is drawn by a
 * platform renderer that reads them. The radius, stroke width and background colour default from
 * ResourceManager through defaultValueCreator, which runs per control when that default is first
 * needed.
 */
using System.Globalization;
using Cylavia.CC.EMF.Framework.Common;
using Xamarin.Forms;

namespace Cylavia.CC.EMF.Framework.CustomControls
{
    /// <summary>
    /// A button that shows ContentToDisplay in a rounded popover under itself when clicked or when
    /// IsPopoverShown is set, and hides it when IsPopoverShown is cleared. Sizes are in pixels
    /// (-2 wraps the content); the look starts from the theme's popover values.
    /// </summary>
    public class EMFPopoverButtonControl : Button
    {
        /// <summary>
        /// Defaults to false, so the popover starts hidden. The binding mode is the default OneWay,
        /// so a value set on the control does not flow back to a bound view-model property.
        /// </summary>
        public static readonly BindableProperty IsPopoverShownProperty =
            BindableProperty.Create(nameof(IsPopoverShown), typeof(bool), typeof(EMFPopoverButtonControl), false);

        public static readonly BindableProperty ContentToDisplayProperty =
            BindableProperty.Create(nameof(ContentToDisplay), typeof(string), typeof(EMFPopoverButtonControl), string.Empty);

        /// <summary>
        /// Any value other than the default is taken as a fixed pixel size; nothing here rejects
        /// zero or other negative numbers.
        /// </summary>
        public static readonly BindableProperty PopoverWidthProperty =
            BindableProperty.Create(nameof(PopoverWidth), typeof(int), typeof(EMFPopoverButtonControl), -2);

        public static readonly BindableProperty PopoverHeightProperty =
            BindableProperty.Create(nameof(PopoverHeight), typeof(int), typeof(EMFPopoverButtonControl), -2);

        /// <summary>
        /// Parses the theme text for each control when the default is first read: "5" gives 5f. A
        /// non-numeric theme value throws FormatException at that moment, not at startup.
        /// </summary>
        public static readonly BindableProperty RoundedRectRadiProperty =
            BindableProperty.Create(nameof(RoundedRectRadi), typeof(float), typeof(EMFPopoverButtonControl),
                defaultValueCreator: b => float.Parse(ResourceManager.EmfPopoverListViewRoundedRectRadi, CultureInfo.InvariantCulture));

        /// <summary>
        /// The same lazy invariant-culture parse applies to the stroke width text, so "3" gives 3f.
        /// </summary>
        public static readonly BindableProperty StrokeWidthProperty =
            BindableProperty.Create(nameof(StrokeWidth), typeof(float), typeof(EMFPopoverButtonControl),
                defaultValueCreator: b => float.Parse(ResourceManager.EmfPopoverListViewStrokeWidth, CultureInfo.InvariantCulture));

        /// <summary>
        /// Kept as a string, unlike the float radius and stroke, so the colour text is passed on
        /// unparsed.
        /// </summary>
        public static readonly BindableProperty PopoverBackgroundColorProperty =
            BindableProperty.Create(nameof(PopoverBackgroundColor), typeof(string), typeof(EMFPopoverButtonControl),
                defaultValueCreator: b => ResourceManager.EmfPopoverListViewPopoverBackgroundColor);

        public bool IsPopoverShown
        {
            get { return (bool)GetValue(IsPopoverShownProperty); }
            set { SetValue(IsPopoverShownProperty, value); }
        }

        public string ContentToDisplay
        {
            get { return (string)GetValue(ContentToDisplayProperty); }
            set { SetValue(ContentToDisplayProperty, value); }
        }

        public int PopoverWidth
        {
            get { return (int)GetValue(PopoverWidthProperty); }
            set { SetValue(PopoverWidthProperty, value); }
        }

        public int PopoverHeight
        {
            get { return (int)GetValue(PopoverHeightProperty); }
            set { SetValue(PopoverHeightProperty, value); }
        }

        /// <summary>
        /// The parsed float is stored, so a later change to ResourceManager does not alter a
        /// control whose default already exists.
        /// </summary>
        public float RoundedRectRadi
        {
            get { return (float)GetValue(RoundedRectRadiProperty); }
            set { SetValue(RoundedRectRadiProperty, value); }
        }

        public float StrokeWidth
        {
            get { return (float)GetValue(StrokeWidthProperty); }
            set { SetValue(StrokeWidthProperty, value); }
        }

        public string PopoverBackgroundColor
        {
            get { return (string)GetValue(PopoverBackgroundColorProperty); }
            set { SetValue(PopoverBackgroundColorProperty, value); }
        }
    }
}
