/*
 * Wraps an EMFListView and carries the popover settings for a platform renderer. Only the
 * InnerListView change callback affects layout, by putting the list view in as Content. Details
 * and HeaderText fill the popover. Colours and sizes default per instance from ResourceManager
 * when first read.
 */
using System.Collections.Generic;
using System.Globalization;
using Cylavia.CC.EMF.Framework.Common;
using Cylavia.CC.EMF.Framework.CustomControls.Models;
using Xamarin.Forms;

namespace Cylavia.CC.EMF.Framework.CustomControls
{
    /// <summary>
    /// Shows InnerListView; selecting one of its items opens a popover with HeaderText over a table
    /// of the Details rows. Sizes are in pixels, colours are hex strings, and the look starts from
    /// the theme's popover list values.
    /// </summary>
    public class EMFPopoverListViewControl : ContentView
    {
        /// <summary>
        /// Runs on each change, and the new list view replaces Content. Setting null clears
        /// Content. With the default null no callback runs, so a fresh control has no content until
        /// this is set.
        /// </summary>
        public static readonly BindableProperty InnerListViewProperty =
            BindableProperty.Create(nameof(InnerListView), typeof(EMFListView), typeof(EMFPopoverListViewControl), null,
                propertyChanged: (control, oldValue, newValue) => ((EMFPopoverListViewControl)control).Content = (EMFListView)newValue);

        /// <summary>
        /// defaultValueCreator gives each control its own empty list. A plain default value would
        /// hand one shared List to every instance, so rows added to one control would appear in all
        /// of them.
        /// </summary>
        public static readonly BindableProperty DetailsProperty =
            BindableProperty.Create(nameof(Details), typeof(IList<PopoverListDetail>), typeof(EMFPopoverListViewControl),
                defaultValueCreator: b => new List<PopoverListDetail>());

        /// <summary>
        /// Empty by default, so an unset header gives empty text rather than null.
        /// </summary>
        public static readonly BindableProperty HeaderTextProperty =
            BindableProperty.Create(nameof(HeaderText), typeof(string), typeof(EMFPopoverListViewControl), string.Empty);

        /// <summary>
        /// -2 is the default, as in the button control; any other value is a fixed pixel size with
        /// no range check here.
        /// </summary>
        public static readonly BindableProperty PopoverWidthProperty =
            BindableProperty.Create(nameof(PopoverWidth), typeof(int), typeof(EMFPopoverListViewControl), -2);

        public static readonly BindableProperty PopoverHeightProperty =
            BindableProperty.Create(nameof(PopoverHeight), typeof(int), typeof(EMFPopoverListViewControl), -2);

        /// <summary>
        /// These four colour defaults are hex text copied from ResourceManager when first read for
        /// this instance, such as "#f3f3f3" for the background, and are not parsed here.
        /// </summary>
        public static readonly BindableProperty PopoverBackgroundColorProperty =
            BindableProperty.Create(nameof(PopoverBackgroundColor), typeof(string), typeof(EMFPopoverListViewControl),
                defaultValueCreator: b => ResourceManager.EmfPopoverListViewPopoverBackgroundColor);

        public static readonly BindableProperty ListHeaderColorProperty =
            BindableProperty.Create(nameof(ListHeaderColor), typeof(string), typeof(EMFPopoverListViewControl),
                defaultValueCreator: b => ResourceManager.EmfPopoverListViewListHeaderColor);

        public static readonly BindableProperty ListItemKeyColorProperty =
            BindableProperty.Create(nameof(ListItemKeyColor), typeof(string), typeof(EMFPopoverListViewControl),
                defaultValueCreator: b => ResourceManager.EmfPopoverListViewListItemKeyColor);

        public static readonly BindableProperty ListItemValueColorProperty =
            BindableProperty.Create(nameof(ListItemValueColor), typeof(string), typeof(EMFPopoverListViewControl),
                defaultValueCreator: b => ResourceManager.EmfPopoverListViewListItemValueColor);

        /// <summary>
        /// The invariant culture means a device locale with a comma decimal point still reads "3"
        /// and "5" the same way. Non-numeric theme text throws FormatException when the default is
        /// first created.
        /// </summary>
        public static readonly BindableProperty StrokeWidthProperty =
            BindableProperty.Create(nameof(StrokeWidth), typeof(float), typeof(EMFPopoverListViewControl),
                defaultValueCreator: b => float.Parse(ResourceManager.EmfPopoverListViewStrokeWidth, CultureInfo.InvariantCulture));

        public static readonly BindableProperty RoundedRectRadiProperty =
            BindableProperty.Create(nameof(RoundedRectRadi), typeof(float), typeof(EMFPopoverListViewControl),
                defaultValueCreator: b => float.Parse(ResourceManager.EmfPopoverListViewRoundedRectRadi, CultureInfo.InvariantCulture));

        /// <summary>
        /// The theme texts "14" and "12" become 14f and 12f for the header and item text sizes.
        /// </summary>
        public static readonly BindableProperty HeaderTextSizeProperty =
            BindableProperty.Create(nameof(HeaderTextSize), typeof(float), typeof(EMFPopoverListViewControl),
                defaultValueCreator: b => float.Parse(ResourceManager.EmfPopoverListViewHeaderTextSize, CultureInfo.InvariantCulture));

        public static readonly BindableProperty ListItemTextSizeProperty =
            BindableProperty.Create(nameof(ListItemTextSize), typeof(float), typeof(EMFPopoverListViewControl),
                defaultValueCreator: b => float.Parse(ResourceManager.EmfPopoverListViewListItemTextSize, CultureInfo.InvariantCulture));

        /// <summary>
        /// This is the only property that touches Content; the others are just stored for readers
        /// of the control.
        /// </summary>
        public EMFListView InnerListView
        {
            get { return (EMFListView)GetValue(InnerListViewProperty); }
            set { SetValue(InnerListViewProperty, value); }
        }

        /// <summary>
        /// Reading returns the list itself, so callers can edit it in place. Those edits raise no
        /// PropertyChanged; only assigning a new list does.
        /// </summary>
        public IList<PopoverListDetail> Details
        {
            get { return (IList<PopoverListDetail>)GetValue(DetailsProperty); }
            set { SetValue(DetailsProperty, value); }
        }

        public string HeaderText
        {
            get { return (string)GetValue(HeaderTextProperty); }
            set { SetValue(HeaderTextProperty, value); }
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

        public string PopoverBackgroundColor
        {
            get { return (string)GetValue(PopoverBackgroundColorProperty); }
            set { SetValue(PopoverBackgroundColorProperty, value); }
        }

        public string ListHeaderColor
        {
            get { return (string)GetValue(ListHeaderColorProperty); }
            set { SetValue(ListHeaderColorProperty, value); }
        }

        public string ListItemKeyColor
        {
            get { return (string)GetValue(ListItemKeyColorProperty); }
            set { SetValue(ListItemKeyColorProperty, value); }
        }

        public string ListItemValueColor
        {
            get { return (string)GetValue(ListItemValueColorProperty); }
            set { SetValue(ListItemValueColorProperty, value); }
        }

        public float StrokeWidth
        {
            get { return (float)GetValue(StrokeWidthProperty); }
            set { SetValue(StrokeWidthProperty, value); }
        }

        public float RoundedRectRadi
        {
            get { return (float)GetValue(RoundedRectRadiProperty); }
            set { SetValue(RoundedRectRadiProperty, value); }
        }

        /// <summary>
        /// Text sizes are floats, while PopoverWidth and PopoverHeight are ints.
        /// </summary>
        public float HeaderTextSize
        {
            get { return (float)GetValue(HeaderTextSizeProperty); }
            set { SetValue(HeaderTextSizeProperty, value); }
        }

        public float ListItemTextSize
        {
            get { return (float)GetValue(ListItemTextSizeProperty); }
            set { SetValue(ListItemTextSizeProperty, value); }
        }
    }
}
