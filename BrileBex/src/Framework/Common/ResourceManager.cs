/*
 * Holds the theme values as mutable static properties. Most are text the readers must parse:
 * colour names or hex codes, font sizes as numbers, font specs such as "Bold,16", and image file
 * names. A few are already typed (int, float, double, Color, BackgroundType). The popover controls
 * read these through defaultValueCreator, so a change here reaches only controls whose default is
 * created afterwards.
 */
using Xamarin.Forms;

namespace Cylavia.CC.EMF.Framework.Common
{
    /// <summary>
    /// The framework's theme and interface texts, shared by the controls. SetResManager writes them
    /// from the theme and constants documents; each starts at the value SetResManager falls back to
    /// when its document lacks it.
    /// </summary>
    public static class ResourceManager
    {
        // Global
        public static string EmfGlobalLabelTextColorSubPageTitle { get; set; } = "White";
        public static string EmfGlobalLabelColorNormal { get; set; } = "White";
        public static string EmfGlobalEntryColorNormal { get; set; } = "White";
        public static string EmfGlobalTextColorTextColorTitle { get; set; } = "Black";
        /// <summary>
        /// Font sizes here are numeric text that readers must parse, unlike EMFFontSize below.
        /// </summary>
        public static string EmfGlobalLabelFontPageTitle { get; set; } = "30";
        public static string EmfGlobalLabelFontNormal { get; set; } = "15";
        public static string EmfGlobalButtonBackgroundColor { get; set; } = "Green";
        public static string EmfGlobalButtonTextColorDefault { get; set; } = "White";
        public static string EmfGlobalButtonFontDefault { get; set; } = "25";
        public static string EmfGlobalLabelFontSubPageTitle { get; set; } = "20";
        public static string EmfGlobalLabelFontAttributeSubPageTitle { get; set; } = "Bold";
        /// <summary>
        /// Typed int, so unlike the string sizes above it needs no parsing.
        /// </summary>
        public static int EMFFontSize { get; set; } = 12;
        public static string EMFFontColor { get; set; } = "#000000";
        public static string EMFFontStyle { get; set; } = "Default";
        public static string EmfGlobalLabelCopyrightNotice { get; set; } = "(c) 2016 Mirorio Healthcare, LLC and/or its subsidiaries. All rights reserved.";
        public static string EmfGlobalLabelCopyrightNoticeLink { get; set; } = "Full notice - click here";

        // Login
        public static string EmfLoginImageName { get; set; } = "mirorio_logo_login.png";
        public static string EmfLoginLabelPageTitleColor { get; set; } = "#7ab800";
        public static string EmfLoginEntryLoginColorNormal { get; set; } = "Black";
        public static string EmfLoginLabelLoginColorNormal { get; set; } = "Black";
        public static BackgroundType EmfLoginButtonBackgroundType { get; set; } = BackgroundType.GradientNoBorder;
        public static BackgroundType EmfLoginSettingsButtonBackgroundType { get; set; } = BackgroundType.GradientNoBorder;

        // Service endpoint list
        public static string EmfServiceEndpointListImageSelectRow { get; set; } = "I30x30_Checkmark1";
        /// <summary>
        /// These image names carry no file extension, unlike the .png names used elsewhere in this
        /// class.
        /// </summary>
        public static string EmfServiceEndpointListImageRemoveButton { get; set; } = "remove_nor_cb0000_50x50";
        public static string EmfServiceEndpointListImageSelectInfo { get; set; } = "info_nor_2097b5_50x50";

        // Popover list view
        public static string EmfPopoverListViewColorType { get; set; } = "Hex";
        public static string EmfPopoverListViewPopoverBackgroundColor { get; set; } = "#f3f3f3";
        public static string EmfPopoverListViewListHeaderColor { get; set; } = "#000000";
        public static string EmfPopoverListViewListItemKeyColor { get; set; } = "#000000";
        public static string EmfPopoverListViewListItemValueColor { get; set; } = "#000000";
        /// <summary>
        /// Both popover controls pass this value and the radius and text sizes below through
        /// float.Parse with the invariant culture. Each must stay plain numeric text: "3" gives 3f,
        /// while a value like "abc" throws FormatException when a control's default is first
        /// created.
        /// </summary>
        public static string EmfPopoverListViewStrokeWidth { get; set; } = "3";
        /// <summary>
        /// Becomes the default corner radius of both popover controls.
        /// </summary>
        public static string EmfPopoverListViewRoundedRectRadi { get; set; } = "5";
        /// <summary>
        /// Defaults HeaderTextSize and ListItemTextSize of EMFPopoverListViewControl through the
        /// same invariant parse.
        /// </summary>
        public static string EmfPopoverListViewHeaderTextSize { get; set; } = "14";
        public static string EmfPopoverListViewListItemTextSize { get; set; } = "12";

        // Patient banner
        public static string EmfPatientBannerControlBackgroundColor { get; set; } = "#333333";
        public static string EmfPatientBannerLabelHeaderColor { get; set; } = "#2097B5";
        /// <summary>
        /// The same file name as the silverline drawable among the app resources.
        /// </summary>
        public static string EmfPatientBannerImageLine { get; set; } = "silverline.png";
        /// <summary>
        /// Font specs hold an attribute and a size joined by a comma, as in "Bold,16". The size may
        /// be a named size such as Large, and the Normal entry carries only a size.
        /// </summary>
        public static string EmfPatientBannerLabelFontItalic { get; set; } = "Italic,16";
        public static string EmfPatientBannerLabelFontBold { get; set; } = "Bold,16";
        public static string EmfPatientBannerLabelFontBoldLarge { get; set; } = "Bold,Large";
        public static string EmfPatientBannerLabelFontNormal { get; set; } = "16";

        // Switch
        public static string EmfGlobalSwitchTintOnColor { get; set; } = "#007d8a";
        /// <summary>
        /// Switch colours are hex strings, unlike the segment colours further down, which are
        /// stored as Color values.
        /// </summary>
        public static string EmfGlobalSwitchTintOffColor { get; set; } = "#ffffff";
        public static string EmfGlobalSwitchThumbTintColor { get; set; } = "#cccccc";

        // Single select
        public static string EmfGlobalSingleSelectSelectedImage { get; set; } = "check_act_48_x_48_3x.png";

        // Entry
        public static string EmfGlobalEntryIsValid { get; set; } = "true";
        /// <summary>
        /// The width and radius below are typed float and need no parsing, unlike this colour
        /// string.
        /// </summary>
        public static string EmfGlobalEntryValidationBorderColor { get; set; } = "#ff0000";
        public static float EmfGlobalEntryValidationBorderWidth { get; set; } = 1;
        public static float EmfGlobalEntryValidationCornerRadius { get; set; } = 4;

        // Button
        public static string EmfGlobalButtonTextColor { get; set; } = "#464646";
        public static string EmfGlobalButtonTextColorDown { get; set; } = "#ffffff";
        public static string EmfGlobalButtonBackgroundColorDown { get; set; } = "#007d8a";
        public static BackgroundType EmfGlobalButtonSelectedBackgroundType { get; set; } = BackgroundType.GradientNoBorder;
        public static string EmfGlobalButtonBackgroundImage { get; set; } = "button_nor_middle.png";
        public static string EmfGlobalButtonGradientColorStart { get; set; } = "#ffffff";
        public static string EmfGlobalButtonGradientColorStop { get; set; } = "#cccccc";
        /// <summary>
        /// Radius and width are ints, so unlike the string sizes above they need no parsing.
        /// </summary>
        public static int EmfGlobalButtonBorderRadius { get; set; } = 4;
        public static string EmfGlobalButtonBorderColor { get; set; } = "#666666";
        public static string EmfGlobalButtonBorderColorDown { get; set; } = "#045360";
        public static int EmfGlobalButtonBorderWidth { get; set; } = 3;

        // Segment
        public static double EmfGlobalSegmentSegmentHeight { get; set; } = 40;
        /// <summary>
        /// Segment sizes are doubles, taken as they are with no parsing.
        /// </summary>
        public static double EmfGlobalSegmentSegmentWidth { get; set; } = 100;
        /// <summary>
        /// Color.FromHex runs once, when the class's static initialisers run, so this property
        /// holds a Color rather than text.
        /// </summary>
        public static Color EmfGlobalSegmentSelectedSegmentColor { get; set; } = Color.FromHex("#1C86EE");
        public static Color EmfGlobalSegmentSelectedSegmentTextColor { get; set; } = Color.White;
        public static Color EmfGlobalSegmentUnSelectedSegmentColor { get; set; } = Color.White;
        public static Color EmfGlobalSegmentUnSelectedSegmentTextColor { get; set; } = Color.Gray;
        public static Color EmfGlobalSegmentTintColor { get; set; } = Color.White;
        /// <summary>
        /// Kept as a hex string, unlike the Color-typed segment entries above it.
        /// </summary>
        public static string EmfGlobalSegmentControlViewTintColor { get; set; } = "#14738A";
        /// <summary>
        /// The same file names as the expandview_50x50 and collapseview_50x50 drawables among the
        /// app resources.
        /// </summary>
        public static string EmfGlobalSegmentControlExpandImage { get; set; } = "expandview_50x50.png";
        public static string EmfGlobalSegmentControlCollapseImage { get; set; } = "collapseview_50x50.png";
        public static double EmfGlobalSegmentControlExpandCollapseWidth { get; set; } = 35;

        // Constants (interface texts)
        public static string EmfLoginPageTitleLabel { get; set; } = "Mirorio EMF";
        /// <summary>
        /// A fixed default text rather than one read from the installed package, so it changes only
        /// when something sets it.
        /// </summary>
        public static string EmfGlobalLabelAppVersion { get; set; } = "Version 1.0.4";
        /// <summary>
        /// Settings.UserName falls back to the same "Username" text when nothing is stored.
        /// </summary>
        public static string EmfLoginEntryUserNameDefaultText { get; set; } = "Username";
        public static string EmfLoginEntryPasswordDefaultText { get; set; } = "Password";
        public static string EmfLoginSwitchStayLoggedInText { get; set; } = "Keep me logged in";
        public static string EmfLoginLabelLogInButtonText { get; set; } = "log in";
        public static string EmfServiceEndpointListLabelServiceEndpointListTitle { get; set; } = "Service URLs";
        public static string EmfServiceEndpointListLabelServiceEndpointListSelectedItemConnectionErrorTitle { get; set; } = "Services Error";
        /// <summary>
        /// Title and body of the same error are separate entries, so each can be replaced on its
        /// own.
        /// </summary>
        public static string EmfServiceEndpointListLabelServiceEndpointListSelectedItemConnectionError { get; set; } = "Unable to reach network services. Please check your Services URL, and your network connection";
        public static string EmfServiceEndpointEditLabelServiceEndpointEditTitle { get; set; } = "Edit Connection";
        public static string EmfPatientBannerLabelAllergyTitle { get; set; } = "Allergies";
        public static string EmfPatientBannerLabelVisitIdTitle { get; set; } = "Visit ID";
        public static string EmfPatientBannerLabelMRNTitle { get; set; } = "MRN";
        /// <summary>
        /// The spaces around the bar are part of the value, so callers need not add them.
        /// </summary>
        public static string EmfPatientBannerLabelSeparatorTitle { get; set; } = " | ";
        public static string EmfPatientBannerLabelCodeStatusTitle { get; set; } = "Code Status";
    }
}
