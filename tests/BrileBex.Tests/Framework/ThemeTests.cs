/*
 * Checks how the resource manager turns theme and constants XML into its static style values:
 * values present in the XML are read, while absent, incomplete or unparsable entries keep their
 * defaults. The second test loads a theme while a culture that writes decimals with a comma is
 * current, restores that culture, then asserts.
 */
using System.Globalization;
using System.Xml.Linq;
using BrileBex.Tests.OnDevice;
using Cylavia.CC.EMF.Framework.Common;
using Cylavia.CC.EMF.Framework.CustomControls.DependencyServices;
using Xamarin.Forms;
using Xunit;

namespace BrileBex.Tests.Framework
{
    /// <summary>
    /// Tests in the Settings collection share static state such as the resource manager's values,
    /// the app's fields and the settings, so xUnit runs them one after another rather than in
    /// parallel.
    /// </summary>
    [Collection("Settings")]
    public class ThemeTests
    {
        [Fact]
        public void ThemeAndConstantsLoadAndMissingOrBadValuesTakeTheDefaults()
        {
            // The session is disposed when the test ends, even when an assertion throws.
            using var session = new Session();
            var resources = DependencyService.Get<ISetResourceManager>();

            resources.SetResourceManagerTheme(XDocument.Parse(
                "<EMF><EMFGlobal><EMFGlobal_Label_FontSize>18</EMFGlobal_Label_FontSize>" +
                "<EMFGlobal_Segment_SegmentHeight>30</EMFGlobal_Segment_SegmentHeight>" +
                "<EMFGlobal_Button_BorderRadius>3.0</EMFGlobal_Button_BorderRadius></EMFGlobal>" +
                "<EMFLogin><EMFLogin_Label_PageTitleColor>#123456</EMFLogin_Label_PageTitleColor>" +
                "<EMFLogin_Button_BackgroundType>image</EMFLogin_Button_BackgroundType></EMFLogin></EMF>"));
            resources.SetResourceManagerConstants(XDocument.Parse(
                "<EMF><EMFConstants><EMFLogin_Label_PageTitle>Patient Flow</EMFLogin_Label_PageTitle></EMFConstants></EMF>"));

            Assert.Equal(18, ResourceManager.EMFFontSize);
            Assert.Equal("#123456", ResourceManager.EmfLoginLabelPageTitleColor);
            Assert.Equal(BackgroundType.Image, ResourceManager.EmfLoginButtonBackgroundType);
            // The theme has no entry for the settings button, so its type keeps the
            // GradientNoBorder default.
            Assert.Equal(BackgroundType.GradientNoBorder, ResourceManager.EmfLoginSettingsButtonBackgroundType);
            // The segment block misses its colours, so its height falls back with them.
            Assert.Equal(40, ResourceManager.EmfGlobalSegmentSegmentHeight);
            Assert.Equal(Color.FromHex("#1C86EE"), ResourceManager.EmfGlobalSegmentSelectedSegmentColor);
            // The theme gives "3.0", yet the default 4 is expected, so this decimal form is not
            // taken for the radius.
            Assert.Equal(4, ResourceManager.EmfGlobalButtonBorderRadius);
            // No popover block and no separator constant are given, so both read their defaults.
            Assert.Equal("#f3f3f3", ResourceManager.EmfPopoverListViewPopoverBackgroundColor);
            // Text constants come from the separate constants document, not from the theme.
            Assert.Equal("Patient Flow", ResourceManager.EmfLoginPageTitleLabel);
            Assert.Equal(" | ", ResourceManager.EmfPatientBannerLabelSeparatorTitle);
        }

        [Fact]
        public void ADecimalInTheThemeKeepsItsValueOnAPhoneThatWritesDecimalsWithAComma()
        {
            using var session = new Session();
            var resources = DependencyService.Get<ISetResourceManager>();
            var culture = CultureInfo.CurrentCulture;
            // Under de-DE the dot is a group separator, so a culture-sensitive parse of "1.5"
            // would give 15; the expected 1.5 shows the theme is parsed regardless of the current
            // culture.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                resources.SetResourceManagerTheme(XDocument.Parse(
                    "<EMF><EMFGlobal><EMFGlobal_Entry_IsValid>true</EMFGlobal_Entry_IsValid>" +
                    "<EMFGlobal_Entry_ValidationBorderColor>#00ff00</EMFGlobal_Entry_ValidationBorderColor>" +
                    "<EMFGlobal_Entry_ValidationBorderWidth>1.5</EMFGlobal_Entry_ValidationBorderWidth>" +
                    "<EMFGlobal_Entry_ValidationCornerRadius>2.5</EMFGlobal_Entry_ValidationCornerRadius></EMFGlobal></EMF>"));
            }
            finally
            {
                // Restored in finally so that a failing parse cannot leave de-DE current for later
                // tests in the collection.
                CultureInfo.CurrentCulture = culture;
            }

            Assert.Equal(new[] { 1.5f, 2.5f }, new[] { ResourceManager.EmfGlobalEntryValidationBorderWidth, ResourceManager.EmfGlobalEntryValidationCornerRadius });
            Assert.Equal("#00ff00", ResourceManager.EmfGlobalEntryValidationBorderColor);
        }
    }
}
