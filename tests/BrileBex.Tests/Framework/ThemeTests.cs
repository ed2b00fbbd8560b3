using System.Xml.Linq;
using BrileBex.Tests.OnDevice;
using Cylavia.CC.EMF.Framework.Common;
using Cylavia.CC.EMF.Framework.CustomControls.DependencyServices;
using Xamarin.Forms;
using Xunit;

namespace BrileBex.Tests.Framework
{
    [Collection("Settings")]
    public class ThemeTests
    {
        [Fact]
        public void ThemeAndConstantsLoadAndMissingOrBadValuesTakeTheDefaults()
        {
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
            Assert.Equal(BackgroundType.GradientNoBorder, ResourceManager.EmfLoginSettingsButtonBackgroundType);
            // The segment block misses its colours, so its height falls back with them.
            Assert.Equal(40, ResourceManager.EmfGlobalSegmentSegmentHeight);
            Assert.Equal(Color.FromHex("#1C86EE"), ResourceManager.EmfGlobalSegmentSelectedSegmentColor);
            Assert.Equal(4, ResourceManager.EmfGlobalButtonBorderRadius);
            Assert.Equal("#f3f3f3", ResourceManager.EmfPopoverListViewPopoverBackgroundColor);
            Assert.Equal("Patient Flow", ResourceManager.EmfLoginPageTitleLabel);
            Assert.Equal(" | ", ResourceManager.EmfPatientBannerLabelSeparatorTitle);
        }
    }
}
