/*
 * Fills the static ResourceManager with theme and text values read from two XML documents, and
 * falls back to hard-coded defaults when a value can't be read. The class is registered with the
 * Xamarin.Forms DependencyService as the ISetResourceManager implementation, so callers reach it
 * through that interface. SetResourceManagerTheme stores the theme document and runs one private
 * helper per area: global, login, endpoint list, popover, patient banner, segment, button, entry,
 * single select and switch. SetResourceManagerConstants stores the constants document and runs one
 * helper that fills the text values. Each read walks a fixed EMF/section/key path, and an
 * exception inside a try block resets every property assigned in that block to its default.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using Cylavia.CC.EMF.Framework.Common;
using Cylavia.CC.EMF.Framework.CustomControls.DependencyServices;
using System.Xml.Linq;

[assembly: Dependency(typeof(Cylavia.CC.EMF.Framework.CustomControls.Droid.SetResManager))]
namespace Cylavia.CC.EMF.Framework.CustomControls.Droid
{
    /// <summary>
    /// Holds no settings of its own: every value it produces is written to the static
    /// ResourceManager. A later call therefore overwrites what an earlier call set, for the whole
    /// app.
    /// </summary>
    public class SetResManager : ISetResourceManager
    {
        /// <summary>
        /// One converter instance that SetSegmentControl uses for theme colours and for one
        /// default. It turns strings such as "#1C86EE", or named colours, into Xamarin.Forms Color
        /// values. It throws on text it can't read, and the surrounding catch handles that.
        /// </summary>
        readonly ColorTypeConverter colorTypeConverter = new ColorTypeConverter();

        //Theme XDocument
        private XDocument setTheme;

        //Constants XDocument
        private XDocument setConstants;

        /// <summary>
        /// The document is stored first because every helper below reads the setTheme field, not a
        /// parameter. If the document is null or has no EMF root, every lookup throws. Each throw
        /// is caught, so every theme property ends up at its default and the call itself does not
        /// fail.
        /// </summary>
        public void SetResourceManagerTheme(XDocument newTheme)
        {
            setTheme = newTheme;
            // No helper writes a property that another helper writes, so their order does not
            // change the result. Each helper catches its own failures, so a broken section does
            // not stop the helpers after it.
            SetGlobal();
            SetLogin();
            SetServiceEndpointList();
            SetPopOverListView();
            SetPatientBannerControl();
            SetSegmentControl();
            SetButtonControl();
            SetEntryControl();
            SetSingleSelectControl();
            SetSwitchControl();
        }

        /// <summary>
        /// This call only fills text properties and keeps its document in a separate field from the
        /// theme. It may come before or after SetResourceManagerTheme, and repeating it replaces
        /// the earlier values.
        /// </summary>
        public void SetResourceManagerConstants(XDocument newConstants)
        {
            setConstants = newConstants;
            // Runs only after the field is set, because SetConstants reads setConstants directly.
            // If the field is null, SetConstants falls back on its own catch blocks.
            SetConstants();
        }

        private void SetGlobal()
        {
            try
            {
                // Element returns null for a missing child, so a gap anywhere in the EMF/EMFGlobal
                // path makes .Value throw a NullReferenceException. The catch then overwrites all
                // eleven properties, including any read from the theme before the failing line.
                ResourceManager.EmfGlobalLabelTextColorSubPageTitle = setTheme.Element("EMF").Element("EMFGlobal").Element("EMFGlobal_Label_TextColorSubPageTitle").Value;
                ResourceManager.EmfGlobalLabelColorNormal = setTheme.Element("EMF").Element("EMFGlobal").Element("EMFGlobal_Label_ColorNormal").Value;
                ResourceManager.EmfGlobalEntryColorNormal = setTheme.Element("EMF").Element("EMFGlobal").Element("EMFGlobal_Entry_ColorNormal").Value;
                ResourceManager.EmfGlobalTextColorTextColorTitle = setTheme.Element("EMF").Element("EMFGlobal").Element("EMFGlobal_TextColor_TextColorTitle").Value;
                ResourceManager.EmfGlobalLabelFontPageTitle = setTheme.Element("EMF").Element("EMFGlobal").Element("EMFGlobal_Label_FontPageTitle").Value;
                ResourceManager.EmfGlobalLabelFontNormal = setTheme.Element("EMF").Element("EMFGlobal").Element("EMFGlobal_Label_FontNormal").Value;
                ResourceManager.EmfGlobalButtonBackgroundColor = setTheme.Element("EMF").Element("EMFGlobal").Element("EMFGlobal_Button_BackgroundColor").Value;
                ResourceManager.EmfGlobalButtonTextColorDefault = setTheme.Element("EMF").Element("EMFGlobal").Element("EMFGlobal_Button_TextColorDefault").Value;
                ResourceManager.EmfGlobalButtonFontDefault = setTheme.Element("EMF").Element("EMFGlobal").Element("EMFGlobal_Button_FontDefault").Value;
                ResourceManager.EmfGlobalLabelFontSubPageTitle = setTheme.Element("EMF").Element("EMFGlobal").Element("EMFGlobal_Label_FontSubPageTitle").Value;
                ResourceManager.EmfGlobalLabelFontAttributeSubPageTitle = setTheme.Element("EMF").Element("EMFGlobal").Element("EMFGlobal_Label_FontAttributeSubPageTitle").Value;
            }
            catch (Exception)
            {
                // Values currently unavailable, using default values.
                ResourceManager.EmfGlobalLabelTextColorSubPageTitle = "White";
                // These colours and font settings stay plain strings ("White", "30", "Bold"), and
                // nothing in this class parses them. A malformed value in the theme is stored as
                // it is and is not replaced by these defaults.
                ResourceManager.EmfGlobalLabelColorNormal = "White";
                ResourceManager.EmfGlobalEntryColorNormal = "White";
                ResourceManager.EmfGlobalTextColorTextColorTitle = "Black";
                ResourceManager.EmfGlobalLabelFontPageTitle = "30";
                ResourceManager.EmfGlobalLabelFontNormal = "15";
                ResourceManager.EmfGlobalButtonBackgroundColor = "Green";
                ResourceManager.EmfGlobalButtonTextColorDefault = "White";
                ResourceManager.EmfGlobalButtonFontDefault = "25";
                ResourceManager.EmfGlobalLabelFontSubPageTitle = "20";
                ResourceManager.EmfGlobalLabelFontAttributeSubPageTitle = "Bold";
            }
            try
            {
                // int.Parse uses the current culture and accepts only a whole number. For example,
                // "14" gives 14, while "14.5", an empty element or a missing element throws and
                // falls back to 12.
                ResourceManager.EMFFontSize = int.Parse(setTheme.Element("EMF").Element("EMFGlobal").Element("EMFGlobal_Label_FontSize").Value);
            }
            catch (Exception)
            {
                ResourceManager.EMFFontSize = 12;
            }
            try
            {
                // An element that exists but is empty gives an empty string through .Value, and
                // that empty string is stored. Only a missing element, or a missing parent,
                // reaches the default.
                ResourceManager.EMFFontColor = setTheme.Element("EMF").Element("EMFGlobal").Element("EMFGlobal_Label_FontColor").Value;
            }
            catch (Exception)
            {
                ResourceManager.EMFFontColor = "#000000";
            }
            try
            {
                ResourceManager.EMFFontStyle = setTheme.Element("EMF").Element("EMFGlobal").Element("EMFGlobal_Label_FontType").Value;
            }
            catch (Exception)
            {
                ResourceManager.EMFFontStyle = "Default";
            }

            try
            {
                ResourceManager.EmfGlobalLabelCopyrightNotice = setTheme.Element("EMF").Element("EMFGlobal").Element("EMFGlobal_Label_CopyrightNotice").Value;
            }
            catch (Exception)
            {
                ResourceManager.EmfGlobalLabelCopyrightNotice = "(c) 2016 Mirorio Healthcare, LLC and/or its subsidiaries. All rights reserved.";
            }
            try
            {
                ResourceManager.EmfGlobalLabelCopyrightNoticeLink = setTheme.Element("EMF").Element("EMFGlobal").Element("EMFGlobal_Label_CopyrightNoticeLink").Value;
            }
            catch (Exception)
            {
                ResourceManager.EmfGlobalLabelCopyrightNoticeLink = "Full notice - click here";
            }
        }

        /// <summary>
        /// Reads the EMFLogin section with each key guarded on its own, so each missing key falls
        /// back independently of the others.
        /// </summary>
        private void SetLogin()
        {

            try
            {
                ResourceManager.EmfLoginImageName = setTheme.Element("EMF").Element("EMFLogin").Element("EMFLogin_Image").Value;
            }
            catch (Exception)
            {
                ResourceManager.EmfLoginImageName = "mirorio_logo_login.png";
            }
            try
            {
                ResourceManager.EmfLoginLabelPageTitleColor = setTheme.Element("EMF").Element("EMFLogin").Element("EMFLogin_Label_PageTitleColor").Value;
            }
            catch (Exception)
            {
                ResourceManager.EmfLoginLabelPageTitleColor = "#7ab800";
            }
            try
            {
                ResourceManager.EmfLoginEntryLoginColorNormal = setTheme.Element("EMF").Element("EMFLogin").Element("EMFLogin_Entry_LoginColorNormal").Value;
            }
            catch (Exception)
            {
                ResourceManager.EmfLoginEntryLoginColorNormal = "Black";
            }
            try
            {
                ResourceManager.EmfLoginLabelLoginColorNormal = setTheme.Element("EMF").Element("EMFLogin").Element("EMFLogin_Label_LoginColorNormal").Value;
            }
            catch (Exception)
            {
                ResourceManager.EmfLoginLabelLoginColorNormal = "Black";
            }
            try
            {
                // Enum.Parse is called with ignoreCase set to true, so "gradientnoborder" and
                // "GradientNoBorder" both give BackgroundType.GradientNoBorder. A name that is not
                // a member of the enum throws, and the default is used.
                ResourceManager.EmfLoginButtonBackgroundType = (BackgroundType)Enum.Parse(typeof(BackgroundType), setTheme.Element("EMF").Element("EMFLogin").Element("EMFLogin_Button_BackgroundType").Value, true);
            }
            catch (Exception)
            {
                // GradientNoBorder is also the default for the settings button and for the
                // selected global button, so all three fall back to the same BackgroundType.
                ResourceManager.EmfLoginButtonBackgroundType = BackgroundType.GradientNoBorder;
            }
            try
            {
                // Parsed the same way as the login button type but guarded separately, so the two
                // buttons can fall back independently.
                ResourceManager.EmfLoginSettingsButtonBackgroundType = (BackgroundType)Enum.Parse(typeof(BackgroundType), setTheme.Element("EMF").Element("EMFLogin").Element("EMFLogin_SettingsButton_BackgroundType").Value, true);
            }
            catch (Exception)
            {
                ResourceManager.EmfLoginSettingsButtonBackgroundType = BackgroundType.GradientNoBorder;
            }
        }

        /// <summary>
        /// The three endpoint-list image names share one guard. If any of them is missing, all
        /// three revert to their defaults.
        /// </summary>
        private void SetServiceEndpointList()
        {
            try
            {
                ResourceManager.EmfServiceEndpointListImageSelectRow = setTheme.Element("EMF").Element("EMFServiceEndpointList").Element("EMFServiceEndpointList_Image_SelectRow").Value;
                ResourceManager.EmfServiceEndpointListImageRemoveButton = setTheme.Element("EMF").Element("EMFServiceEndpointList").Element("EMFServiceEndpointList_Image_RemoveButton").Value;
                ResourceManager.EmfServiceEndpointListImageSelectInfo = setTheme.Element("EMF").Element("EMFServiceEndpointList").Element("EMFServiceEndpointList_Image_SelectInfo").Value;
            }
            catch (Exception)
            {
                // The defaults are stored exactly as written; this class does not check that an
                // image with that name exists.
                ResourceManager.EmfServiceEndpointListImageSelectRow = "I30x30_Checkmark1";
                ResourceManager.EmfServiceEndpointListImageRemoveButton = "remove_nor_cb0000_50x50";
                ResourceManager.EmfServiceEndpointListImageSelectInfo = "info_nor_2097b5_50x50";
            }

        }

        /// <summary>
        /// The nine popover list values share one guard, so a single missing key resets all nine,
        /// including the colour type read first.
        /// </summary>
        private void SetPopOverListView()
        {

            try
            {
                ResourceManager.EmfPopoverListViewColorType = setTheme.Element("EMF").Element("EMFPopoverListView").Element("EMFPopoverListView_ListView_ColorType").Value;
                ResourceManager.EmfPopoverListViewPopoverBackgroundColor = setTheme.Element("EMF").Element("EMFPopoverListView").Element("EMFPopoverListView_ListView_PopoverBackgroundColor").Value;
                ResourceManager.EmfPopoverListViewListHeaderColor = setTheme.Element("EMF").Element("EMFPopoverListView").Element("EMFPopoverListView_ListView_ListHeaderColor").Value;
                ResourceManager.EmfPopoverListViewListItemKeyColor = setTheme.Element("EMF").Element("EMFPopoverListView").Element("EMFPopoverListView_ListView_ListItemKeyColor").Value;
                ResourceManager.EmfPopoverListViewListItemValueColor = setTheme.Element("EMF").Element("EMFPopoverListView").Element("EMFPopoverListView_ListView_ListItemValueColor").Value;
                // The stroke width, corner radius and text sizes hold numbers but stay strings
                // here. Nothing in this class converts them, so a non-numeric theme value is
                // accepted at this point.
                ResourceManager.EmfPopoverListViewStrokeWidth = setTheme.Element("EMF").Element("EMFPopoverListView").Element("EMFPopoverListView_ListView_StrokeWidth").Value;
                ResourceManager.EmfPopoverListViewRoundedRectRadi = setTheme.Element("EMF").Element("EMFPopoverListView").Element("EMFPopoverListView_ListView_RoundedRectRadi").Value;
                ResourceManager.EmfPopoverListViewHeaderTextSize = setTheme.Element("EMF").Element("EMFPopoverListView").Element("EMFPopoverListView_ListView_HeaderTextSize").Value;
                ResourceManager.EmfPopoverListViewListItemTextSize = setTheme.Element("EMF").Element("EMFPopoverListView").Element("EMFPopoverListView_ListView_ListItemTextSize").Value;
            }
            catch (Exception)
            {
                // "Hex" as the colour type matches the form of the colour defaults that follow,
                // which are all #RRGGBB strings.
                ResourceManager.EmfPopoverListViewColorType = "Hex";
                ResourceManager.EmfPopoverListViewPopoverBackgroundColor = "#f3f3f3";
                ResourceManager.EmfPopoverListViewListHeaderColor = "#000000";
                ResourceManager.EmfPopoverListViewListItemKeyColor = "#000000";
                ResourceManager.EmfPopoverListViewListItemValueColor = "#000000";
                ResourceManager.EmfPopoverListViewStrokeWidth = "3";
                ResourceManager.EmfPopoverListViewRoundedRectRadi = "5";
                ResourceManager.EmfPopoverListViewHeaderTextSize = "14";
                ResourceManager.EmfPopoverListViewListItemTextSize = "12";
            }
        }

        /// <summary>
        /// The keys sit under the EMFPatientBannerControl element but use the EMFPatientBanner_
        /// prefix. Both spellings must match the theme exactly, because Element compares names
        /// case-sensitively.
        /// </summary>
        private void SetPatientBannerControl()
        {

            try
            {
                ResourceManager.EmfPatientBannerControlBackgroundColor = setTheme.Element("EMF").Element("EMFPatientBannerControl").Element("EMFPatientBanner_Control_BackgroundColor").Value;
                ResourceManager.EmfPatientBannerLabelHeaderColor = setTheme.Element("EMF").Element("EMFPatientBannerControl").Element("EMFPatientBanner_Label_HeaderColor").Value;
                ResourceManager.EmfPatientBannerImageLine = setTheme.Element("EMF").Element("EMFPatientBannerControl").Element("EMFPatientBanner_Image_Line").Value;
                // Seven banner values share one guard, so a single missing key, such as the italic
                // font, resets the background colour, header colour and line image as well.
                ResourceManager.EmfPatientBannerLabelFontItalic = setTheme.Element("EMF").Element("EMFPatientBannerControl").Element("EMFPatientBanner_Label_FontItalic").Value;
                ResourceManager.EmfPatientBannerLabelFontBold = setTheme.Element("EMF").Element("EMFPatientBannerControl").Element("EMFPatientBanner_Label_FontBold").Value;
                ResourceManager.EmfPatientBannerLabelFontBoldLarge = setTheme.Element("EMF").Element("EMFPatientBannerControl").Element("EMFPatientBanner_Label_FontBoldLarge").Value;
                ResourceManager.EmfPatientBannerLabelFontNormal = setTheme.Element("EMF").Element("EMFPatientBannerControl").Element("EMFPatientBanner_Label_FontNormal").Value;
            }
            catch (Exception)
            {
                ResourceManager.EmfPatientBannerControlBackgroundColor = "#333333";
                ResourceManager.EmfPatientBannerLabelHeaderColor = "#2097B5";
                ResourceManager.EmfPatientBannerImageLine = "silverline.png";
                // The font defaults pack a style and a size into one comma-separated string, such
                // as "Italic,16" or "Bold,Large". This class stores them unsplit.
                ResourceManager.EmfPatientBannerLabelFontItalic = "Italic,16";
                ResourceManager.EmfPatientBannerLabelFontBold = "Bold,16";
                ResourceManager.EmfPatientBannerLabelFontBoldLarge = "Bold,Large";
                ResourceManager.EmfPatientBannerLabelFontNormal = "16";
            }
        }

        /// <summary>
        /// Reads the switch colours from the EMFGlobal section rather than a section of their own.
        /// The three values share one guard.
        /// </summary>
        private void SetSwitchControl()
        {
            try
            {
                ResourceManager.EmfGlobalSwitchTintOnColor = setTheme.Element("EMF").Element("EMFGlobal").Element("EMFGlobal_Switch_TintOnColor").Value;
                ResourceManager.EmfGlobalSwitchTintOffColor = setTheme.Element("EMF").Element("EMFGlobal").Element("EMFGlobal_Switch_TintOffColor").Value;
                ResourceManager.EmfGlobalSwitchThumbTintColor = setTheme.Element("EMF").Element("EMFGlobal").Element("EMFGlobal_Switch_ThumbTintColor").Value;
            }
            catch (Exception)
            {
                ResourceManager.EmfGlobalSwitchTintOnColor = "#007d8a";
                ResourceManager.EmfGlobalSwitchTintOffColor = "#ffffff";
                ResourceManager.EmfGlobalSwitchThumbTintColor = "#cccccc";
            }
        }

        /// <summary>
        /// A single guarded read: a missing key gives the default image file name.
        /// </summary>
        private void SetSingleSelectControl()
        {
            try
            {
                ResourceManager.EmfGlobalSingleSelectSelectedImage = setTheme.Element("EMF").Element("EMFGlobal").Element("EMFGlobal_SingleSelect_SelectedImage").Value;
            }
            catch (Exception)
            {
                ResourceManager.EmfGlobalSingleSelectSelectedImage = "check_act_48_x_48_3x.png";
            }
        }

        /// <summary>
        /// The border width and corner radius are parsed with float.Parse in the invariant culture,
        /// as the theme writes them ("1.5"). A value that fails to parse sends all four entry
        /// values, the colour and flag included, to their defaults.
        /// </summary>
        private void SetEntryControl()
        {
            try
            {
                // The validity flag is kept as the text read from the theme, such as "true". It is
                // not converted to a bool here, so any text is accepted.
                ResourceManager.EmfGlobalEntryIsValid = setTheme.Element("EMF").Element("EMFGlobal").Element("EMFGlobal_Entry_IsValid").Value;
                ResourceManager.EmfGlobalEntryValidationBorderColor = setTheme.Element("EMF").Element("EMFGlobal").Element("EMFGlobal_Entry_ValidationBorderColor").Value;
                ResourceManager.EmfGlobalEntryValidationBorderWidth = float.Parse(setTheme.Element("EMF").Element("EMFGlobal").Element("EMFGlobal_Entry_ValidationBorderWidth").Value, CultureInfo.InvariantCulture);
                ResourceManager.EmfGlobalEntryValidationCornerRadius = float.Parse(setTheme.Element("EMF").Element("EMFGlobal").Element("EMFGlobal_Entry_ValidationCornerRadius").Value, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                ResourceManager.EmfGlobalEntryIsValid = "true";
                ResourceManager.EmfGlobalEntryValidationBorderColor = "#ff0000";
                // The int literals 1 and 4 are widened to the properties' floating-point type,
                // giving 1.0 and 4.0.
                ResourceManager.EmfGlobalEntryValidationBorderWidth = 1;
                ResourceManager.EmfGlobalEntryValidationCornerRadius = 4;
            }
        }

        /// <summary>
        /// Eleven button values share one guard, mixing strings, an enum and two integers. A
        /// failure in any of them, including a failed parse, resets the whole group.
        /// </summary>
        private void SetButtonControl()
        {

            try
            {
                ResourceManager.EmfGlobalButtonTextColor = setTheme.Element("EMF").Element("EMFGlobal").Element("EMFGlobal_Button_TextColor").Value;
                ResourceManager.EmfGlobalButtonTextColorDown = setTheme.Element("EMF").Element("EMFGlobal").Element("EMFGlobal_Button_TextColorDown").Value;
                ResourceManager.EmfGlobalButtonBackgroundColorDown = setTheme.Element("EMF").Element("EMFGlobal").Element("EMFGlobal_Button_BackgroundColorDown").Value;
                // Unlike the login button types, this Enum.Parse has no ignoreCase argument, so
                // the member name must match its case exactly. For example, "gradientnoborder"
                // throws here and sends all eleven button values to their defaults.
                ResourceManager.EmfGlobalButtonSelectedBackgroundType = (BackgroundType)Enum.Parse(typeof(BackgroundType), setTheme.Element("EMF").Element("EMFGlobal").Element("EMFGlobal_Button_SelectedBackgroundType").Value);
                ResourceManager.EmfGlobalButtonBackgroundImage = setTheme.Element("EMF").Element("EMFGlobal").Element("EMFGlobal_Button_BackgroundImage").Value;
                ResourceManager.EmfGlobalButtonGradientColorStart = setTheme.Element("EMF").Element("EMFGlobal").Element("EMFGlobal_Button_GradientColorStart").Value;
                ResourceManager.EmfGlobalButtonGradientColorStop = setTheme.Element("EMF").Element("EMFGlobal").Element("EMFGlobal_Button_GradientColorStop").Value;
                // int.Parse runs in the current culture and accepts whole numbers only. "4" gives
                // 4, while "4.5" throws and resets the group; the border width below is parsed the
                // same way.
                ResourceManager.EmfGlobalButtonBorderRadius = int.Parse(setTheme.Element("EMF").Element("EMFGlobal").Element("EMFGlobal_Button_BorderRadius").Value);
                ResourceManager.EmfGlobalButtonBorderColor = setTheme.Element("EMF").Element("EMFGlobal").Element("EMFGlobal_Button_BorderColor").Value;
                ResourceManager.EmfGlobalButtonBorderColorDown = setTheme.Element("EMF").Element("EMFGlobal").Element("EMFGlobal_Button_BorderColorDown").Value;
                ResourceManager.EmfGlobalButtonBorderWidth = int.Parse(setTheme.Element("EMF").Element("EMFGlobal").Element("EMFGlobal_Button_BorderWidth").Value);
            }
            catch (Exception)
            {
                ResourceManager.EmfGlobalButtonTextColor = "#464646";
                ResourceManager.EmfGlobalButtonTextColorDown = "#ffffff";
                ResourceManager.EmfGlobalButtonBackgroundColorDown = "#007d8a";
                ResourceManager.EmfGlobalButtonSelectedBackgroundType = BackgroundType.GradientNoBorder;
                ResourceManager.EmfGlobalButtonBackgroundImage = "button_nor_middle.png";
                ResourceManager.EmfGlobalButtonGradientColorStart = "#ffffff";
                ResourceManager.EmfGlobalButtonGradientColorStop = "#cccccc";
                ResourceManager.EmfGlobalButtonBorderRadius = 4;
                ResourceManager.EmfGlobalButtonBorderColor = "#666666";
                ResourceManager.EmfGlobalButtonBorderColorDown = "#045360";
                ResourceManager.EmfGlobalButtonBorderWidth = 3;
            }
        }

        /// <summary>
        /// Reads the segment settings in four guarded groups. The eight sizes and colours are read
        /// together; the expand image, collapse image and expand/collapse width are each read
        /// alone.
        /// </summary>
        private void SetSegmentControl()
        {
            try
            {
                // Sizes are parsed with the invariant culture, so the theme must use a dot for
                // decimals. For example, "40.5" gives 40.5 whatever the device language.
                ResourceManager.EmfGlobalSegmentSegmentHeight = double.Parse(setTheme.Element("EMF").Element("EMFGlobal").Element("EMFGlobal_Segment_SegmentHeight").Value, CultureInfo.InvariantCulture);
                ResourceManager.EmfGlobalSegmentSegmentWidth = double.Parse(setTheme.Element("EMF").Element("EMFGlobal").Element("EMFGlobal_Segment_SegmentWidth").Value, CultureInfo.InvariantCulture);
                // Five of the colours are converted to Color here, while the control view tint at
                // the end of the group stays a string. If the converter rejects a colour text, the
                // throw resets all eight values.
                ResourceManager.EmfGlobalSegmentSelectedSegmentColor = (Color)colorTypeConverter.ConvertFromInvariantString(setTheme.Element("EMF").Element("EMFGlobal").Element("EMFGlobal_Segment_SelectedSegmentColor").Value);
                ResourceManager.EmfGlobalSegmentSelectedSegmentTextColor = (Color)colorTypeConverter.ConvertFromInvariantString(setTheme.Element("EMF").Element("EMFGlobal").Element("EMFGlobal_Segment_SelectedSegmentTextColor").Value);
                ResourceManager.EmfGlobalSegmentUnSelectedSegmentColor = (Color)colorTypeConverter.ConvertFromInvariantString(setTheme.Element("EMF").Element("EMFGlobal").Element("EMFGlobal_Segment_UnSelectedSegmentColor").Value);
                ResourceManager.EmfGlobalSegmentUnSelectedSegmentTextColor = (Color)colorTypeConverter.ConvertFromInvariantString(setTheme.Element("EMF").Element("EMFGlobal").Element("EMFGlobal_Segment_UnSelectedSegmentTextColor").Value);
                ResourceManager.EmfGlobalSegmentTintColor = (Color)colorTypeConverter.ConvertFromInvariantString(setTheme.Element("EMF").Element("EMFGlobal").Element("EMFGlobal_Segment_TintColor").Value);
                ResourceManager.EmfGlobalSegmentControlViewTintColor = setTheme.Element("EMF").Element("EMFGlobal").Element("EMFGlobal_SegmentControlView_TintColor").Value;
            }
            catch (Exception)
            {
                ResourceManager.EmfGlobalSegmentSegmentHeight = 40;
                ResourceManager.EmfGlobalSegmentSegmentWidth = 100;
                // This is the only default in the class that goes through the converter; the other
                // colour defaults use Color's named fields.
                ResourceManager.EmfGlobalSegmentSelectedSegmentColor = (Color)colorTypeConverter.ConvertFromInvariantString("#1C86EE");
                ResourceManager.EmfGlobalSegmentSelectedSegmentTextColor = Color.White;
                ResourceManager.EmfGlobalSegmentUnSelectedSegmentColor = Color.White;
                ResourceManager.EmfGlobalSegmentUnSelectedSegmentTextColor = Color.Gray;
                ResourceManager.EmfGlobalSegmentTintColor = Color.White;
                ResourceManager.EmfGlobalSegmentControlViewTintColor = "#14738A";
            }
            // The expand and collapse images are guarded apart from the group above. They keep
            // their theme values even when a segment colour fails to convert.
            try
            {
                ResourceManager.EmfGlobalSegmentControlExpandImage = setTheme.Element("EMF").Element("EMFGlobal").Element("EMFGlobal_SegmentControl_ExpandImage").Value;
            }
            catch (Exception)
            {
                ResourceManager.EmfGlobalSegmentControlExpandImage = "expandview_50x50.png";
            }
            // A missing collapse image falls back on its own and does not affect the expand image
            // read just above.
            try
            {
                ResourceManager.EmfGlobalSegmentControlCollapseImage = setTheme.Element("EMF").Element("EMFGlobal").Element("EMFGlobal_SegmentControl_CollapseImage").Value;
            }
            catch (Exception)
            {
                ResourceManager.EmfGlobalSegmentControlCollapseImage = "collapseview_50x50.png";
            }
            // Parsed as a double in the invariant culture; a missing or unparsable value gives 35.
            try
            {
                ResourceManager.EmfGlobalSegmentControlExpandCollapseWidth = double.Parse(setTheme.Element("EMF").Element("EMFGlobal").Element("EMFGlobal_SegmentControl_ExpandCollapseWidth").Value, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                ResourceManager.EmfGlobalSegmentControlExpandCollapseWidth = 35;
            }
        }

        /// <summary>
        /// Reads every text value from the EMFConstants section of the constants document in two
        /// groups: the login page title alone, then fourteen more values together.
        /// </summary>
        private void SetConstants()
        {
            //EmfLoginConstants
            try
            {
                // Guarded alone, so a constants document that supplies only the page title still
                // has it used while the rest fall back.
                ResourceManager.EmfLoginPageTitleLabel = setConstants.Element("EMF").Element("EMFConstants").Element("EMFLogin_Label_PageTitle").Value;
            }
            catch (Exception)
            {
                ResourceManager.EmfLoginPageTitleLabel = "Mirorio EMF";
            }
            try
            {
                // A missing key anywhere in these fourteen reads resets all fourteen, so a partial
                // constants document gives only defaults for this group.
                ResourceManager.EmfGlobalLabelAppVersion = setConstants.Element("EMF").Element("EMFConstants").Element("EMFGlobal_Label_AppVersion").Value;
                ResourceManager.EmfLoginEntryUserNameDefaultText = setConstants.Element("EMF").Element("EMFConstants").Element("EMFLogin_Entry_UserNameDefaultText").Value;
                ResourceManager.EmfLoginEntryPasswordDefaultText = setConstants.Element("EMF").Element("EMFConstants").Element("EMFLogin_Entry_PasswordDefaultText").Value;
                ResourceManager.EmfLoginSwitchStayLoggedInText = setConstants.Element("EMF").Element("EMFConstants").Element("EMFLogin_Switch_StayLoggedInText").Value;
                ResourceManager.EmfLoginLabelLogInButtonText = setConstants.Element("EMF").Element("EMFConstants").Element("EMFLogin_Label_LogInButtonText").Value;
                ResourceManager.EmfServiceEndpointListLabelServiceEndpointListTitle = setConstants.Element("EMF").Element("EMFConstants").Element("EMFServiceEndpointList_Label_ServiceEndpointListTitle").Value;
                ResourceManager.EmfServiceEndpointListLabelServiceEndpointListSelectedItemConnectionErrorTitle = setConstants.Element("EMF").Element("EMFConstants").Element("EMFServiceEndpointList_Label_ServiceEndpointListSelectedItemConnectionErrorTitle").Value;
                ResourceManager.EmfServiceEndpointListLabelServiceEndpointListSelectedItemConnectionError = setConstants.Element("EMF").Element("EMFConstants").Element("EMFServiceEndpointList_Label_ServiceEndpointListSelectedItemConnectionError").Value;
                ResourceManager.EmfServiceEndpointEditLabelServiceEndpointEditTitle = setConstants.Element("EMF").Element("EMFConstants").Element("EMFServiceEndpointEdit_Label_ServiceEndpointEditTitle").Value;
                ResourceManager.EmfPatientBannerLabelAllergyTitle = setConstants.Element("EMF").Element("EMFConstants").Element("EMFPatientBanner_Label_AllergyTitle").Value;
                ResourceManager.EmfPatientBannerLabelVisitIdTitle = setConstants.Element("EMF").Element("EMFConstants").Element("EMFPatientBanner_Label_VisitIdTitle").Value;
                ResourceManager.EmfPatientBannerLabelMRNTitle = setConstants.Element("EMF").Element("EMFConstants").Element("EMFPatientBanner_Label_MRNTitle").Value;
                ResourceManager.EmfPatientBannerLabelSeparatorTitle = setConstants.Element("EMF").Element("EMFConstants").Element("EMFPatientBanner_Label_SeparatorTitle").Value;
                ResourceManager.EmfPatientBannerLabelCodeStatusTitle = setConstants.Element("EMF").Element("EMFConstants").Element("EMFPatientBanner_Label_CodeStatusTitle").Value;
            }
            catch (Exception)
            {
                // The version text is a fixed literal here. It is used only when the constants
                // document has no readable entry for this group.
                ResourceManager.EmfGlobalLabelAppVersion = "Version 1.0.4";
                ResourceManager.EmfLoginEntryUserNameDefaultText = "Username";
                ResourceManager.EmfLoginEntryPasswordDefaultText = "Password";
                ResourceManager.EmfLoginSwitchStayLoggedInText = "Keep me logged in";
                ResourceManager.EmfLoginLabelLogInButtonText = "log in";
                ResourceManager.EmfServiceEndpointListLabelServiceEndpointListTitle = "Service URLs";
                ResourceManager.EmfServiceEndpointListLabelServiceEndpointListSelectedItemConnectionErrorTitle = "Services Error";
                ResourceManager.EmfServiceEndpointListLabelServiceEndpointListSelectedItemConnectionError = "Unable to reach network services. Please check your Services URL, and your network connection";
                ResourceManager.EmfServiceEndpointEditLabelServiceEndpointEditTitle = "Edit Connection";
                ResourceManager.EmfPatientBannerLabelAllergyTitle = "Allergies";
                ResourceManager.EmfPatientBannerLabelVisitIdTitle = "Visit ID";
                ResourceManager.EmfPatientBannerLabelMRNTitle = "MRN";
                // The spaces on both sides of the bar are part of the value.
                ResourceManager.EmfPatientBannerLabelSeparatorTitle = " | ";
                ResourceManager.EmfPatientBannerLabelCodeStatusTitle = "Code Status";
            }

        }
    }
}
