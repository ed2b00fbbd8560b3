// The resource ids of Resources/ (drawable, layout and the views' ids), as the Android build
// generates them for this library.
namespace Cylavia.CC.EMF.Framework.CustomControls.Droid
{
    public partial class Resource
    {
        public partial class Drawable
        {
            public const int allergies_noknown = 0x7f040000;
            public const int allergies_present = 0x7f040001;
            public const int allergies_unassessed = 0x7f040002;
            public const int allergies_unknown = 0x7f040003;
            public const int icon = 0x7f040004;
        }

        public partial class Id
        {
            public const int BannerAgeLabel = 0x7f050000;
            public const int BannerAllergyStatusImage = 0x7f050001;
            public const int BannerCodeStatusLabel = 0x7f050002;
            public const int BannerDobLabel = 0x7f050003;
            public const int BannerGenderLabel = 0x7f050004;
            public const int BannerLocationLabel = 0x7f050005;
            public const int BannerMRNLabel = 0x7f050006;
            public const int BannerPatientImage = 0x7f050007;
            public const int BannerVisitCareLevelLabel = 0x7f050008;
            public const int BannerVisitIdLabel = 0x7f050009;
            public const int PatientsMenuTextLabel = 0x7f05000a;
        }

        public partial class Layout
        {
            public const int EMFPatientBannerExtendedPhone = 0x7f060000;
            public const int EMFPatientBannerExtendedTablet = 0x7f060001;
        }
    }
}
