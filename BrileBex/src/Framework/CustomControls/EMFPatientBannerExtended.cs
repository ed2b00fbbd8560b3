/*
 * A plain View whose content is held entirely in bindable string properties. It has no children,
 * so it draws nothing by itself in Xamarin.Forms, and a platform renderer must read these values.
 * Nothing here parses, formats or checks any field.
 */
using Xamarin.Forms;

namespace Cylavia.CC.EMF.Framework.CustomControls
{
    /// <summary>
    /// The patient banner: photo (Base64 image data), name, date of birth, age, gender, visit care
    /// level, location, allergy status (an AllergyStatus name), code status, MRN and visit id.
    /// </summary>
    public class EMFPatientBannerExtended : View
    {
        /// <summary>
        /// Every property defaults to null rather than empty, so a reader of an unset field gets
        /// null.
        /// </summary>
        public static readonly BindableProperty PatientImageDataProperty =
            BindableProperty.Create(nameof(PatientImageData), typeof(string), typeof(EMFPatientBannerExtended), null);

        public static readonly BindableProperty PatientNameProperty =
            BindableProperty.Create(nameof(PatientName), typeof(string), typeof(EMFPatientBannerExtended), null);

        /// <summary>
        /// DOB and Age are independent texts; nothing here computes Age from DOB, so callers must
        /// keep the two consistent.
        /// </summary>
        public static readonly BindableProperty DOBProperty =
            BindableProperty.Create(nameof(DOB), typeof(string), typeof(EMFPatientBannerExtended), null);

        public static readonly BindableProperty AgeProperty =
            BindableProperty.Create(nameof(Age), typeof(string), typeof(EMFPatientBannerExtended), null);

        /// <summary>
        /// Gender and VisitCareLevel are free text, with no check against a code list.
        /// </summary>
        public static readonly BindableProperty GenderProperty =
            BindableProperty.Create(nameof(Gender), typeof(string), typeof(EMFPatientBannerExtended), null);

        public static readonly BindableProperty VisitCareLevelProperty =
            BindableProperty.Create(nameof(VisitCareLevel), typeof(string), typeof(EMFPatientBannerExtended), null);

        /// <summary>
        /// Location is also free text; nothing here formats or splits it.
        /// </summary>
        public static readonly BindableProperty LocationProperty =
            BindableProperty.Create(nameof(Location), typeof(string), typeof(EMFPatientBannerExtended), null);

        /// <summary>
        /// No check here that the text names an AllergyStatus member, so an unknown name passes
        /// through unchanged.
        /// </summary>
        public static readonly BindableProperty AllergyStatusProperty =
            BindableProperty.Create(nameof(AllergyStatus), typeof(string), typeof(EMFPatientBannerExtended), null);

        /// <summary>
        /// CodeStatus is plain text as well, with no check against a fixed list.
        /// </summary>
        public static readonly BindableProperty CodeStatusProperty =
            BindableProperty.Create(nameof(CodeStatus), typeof(string), typeof(EMFPatientBannerExtended), null);

        /// <summary>
        /// MRN and VisitID are strings, so identifiers with leading zeros or letters keep their
        /// exact form.
        /// </summary>
        public static readonly BindableProperty MRNProperty =
            BindableProperty.Create(nameof(MRN), typeof(string), typeof(EMFPatientBannerExtended), null);

        public static readonly BindableProperty VisitIDProperty =
            BindableProperty.Create(nameof(VisitID), typeof(string), typeof(EMFPatientBannerExtended), null);

        /// <summary>
        /// The wrappers only cast and forward, so values set through bindings or XAML skip these
        /// setters entirely.
        /// </summary>
        public string PatientImageData
        {
            get { return (string)GetValue(PatientImageDataProperty); }
            set { SetValue(PatientImageDataProperty, value); }
        }

        public string PatientName
        {
            get { return (string)GetValue(PatientNameProperty); }
            set { SetValue(PatientNameProperty, value); }
        }

        public string DOB
        {
            get { return (string)GetValue(DOBProperty); }
            set { SetValue(DOBProperty, value); }
        }

        public string Age
        {
            get { return (string)GetValue(AgeProperty); }
            set { SetValue(AgeProperty, value); }
        }

        public string Gender
        {
            get { return (string)GetValue(GenderProperty); }
            set { SetValue(GenderProperty, value); }
        }

        public string VisitCareLevel
        {
            get { return (string)GetValue(VisitCareLevelProperty); }
            set { SetValue(VisitCareLevelProperty, value); }
        }

        public string Location
        {
            get { return (string)GetValue(LocationProperty); }
            set { SetValue(LocationProperty, value); }
        }

        public string AllergyStatus
        {
            get { return (string)GetValue(AllergyStatusProperty); }
            set { SetValue(AllergyStatusProperty, value); }
        }

        public string CodeStatus
        {
            get { return (string)GetValue(CodeStatusProperty); }
            set { SetValue(CodeStatusProperty, value); }
        }

        public string MRN
        {
            get { return (string)GetValue(MRNProperty); }
            set { SetValue(MRNProperty, value); }
        }

        public string VisitID
        {
            get { return (string)GetValue(VisitIDProperty); }
            set { SetValue(VisitIDProperty, value); }
        }
    }
}
