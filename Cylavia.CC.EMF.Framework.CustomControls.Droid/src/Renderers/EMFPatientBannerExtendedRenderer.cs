/*
 * Renders EMFPatientBannerExtended as an inflated native Android layout and keeps its child views
 * in step with the element's properties. OnElementChanged picks one of two layouts by Device.Idiom
 * and makes it the native control. OnElementPropertyChanged then routes each named property change
 * to a setter, which finds its child view by resource name at run time and writes the value. Null
 * strings show as empty text, and the allergy image and code status are written only on tablets.
 */
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Cylavia.CC.EMF.Framework.CustomControls;
using Cylavia.CC.EMF.Framework.CustomControls.Droid.Renderers;
using Cylavia.CC.EMF.Framework.CustomControls.Helpers;
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(EMFPatientBannerExtended), typeof(EMFPatientBannerExtendedRenderer))]
namespace Cylavia.CC.EMF.Framework.CustomControls.Droid.Renderers
{
    public class EMFPatientBannerExtendedRenderer : ViewRenderer<EMFPatientBannerExtended, Android.Views.View>
    {
        /// <summary>
        /// The inflated layout root; the property handler does nothing until it has been set.
        /// </summary>
        Android.Views.View view;
        protected override void OnElementChanged(ElementChangedEventArgs<EMFPatientBannerExtended> e)
        {
            base.OnElementChanged(e);
            // A null new element means the renderer is being detached, so no layout is inflated.
            if (e.NewElement == null)
                return;
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                // Inflated without a parent; SetNativeControl below places it inside this
                // renderer.
                view = (base.Context as Android.App.Activity).LayoutInflater.Inflate(Resource.Layout.EMFPatientBannerExtendedPhone, null);
            }
            else
            {
                view= (base.Context as Android.App.Activity).LayoutInflater.Inflate(Resource.Layout.EMFPatientBannerExtendedTablet, null);
            }

            SetNativeControl(view);
            
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (view == null)
                return;
            // The cases match property names as strings, so a renamed property silently stops
            // updating its view, and properties not listed are ignored.
            switch (e.PropertyName)
            {
                case "PatientImageData":
                    setPatientImage(this.Element.PatientImageData);
                    break;
                case "PatientName":
                    setTitle(this.Element.PatientName);
                    break;
                case "DOB":
                    setDOB(this.Element.DOB);
                    break;
                case "Age":
                    setAge(this.Element.Age);
                    break;
                case "Gender":
                    setGender(this.Element.Gender);
                    break;
                case "VisitCareLevel":
                    setVisitCareLevel(this.Element.VisitCareLevel);
                    break;
                case "Location":
                    setLocation(this.Element.Location);
                    break;
                case "AllergyStatus":
                    // The element holds allergy status as a string, which is converted to the enum
                    // before an image is chosen.
                    setAllergy(EnumHelper.ConvertStringToEnum<AllergyStatus>(this.Element.AllergyStatus));
                    break;
                case "CodeStatus":
                    setCodeStatus(this.Element.CodeStatus);
                    break;
                case "MRN":
                    setMRN(this.Element.MRN);
                    break;
                case "VisitID":
                    setVisitID(this.Element.VisitID);
                    break;
            }
        }
        /// <summary>
        /// Resolves an id by name under the activity's package with Resources.GetIdentifier, which
        /// returns 0 when no such id exists; this lets both layouts be searched with the same
        /// names.
        /// </summary>
        private int GetResourceIdFromContext(string resourceName)
        {
            return (base.Context as Android.App.Activity).Resources.GetIdentifier(resourceName, "id", (base.Context as Android.App.Activity).PackageName);
        }

        public void setPatientImage(string imageSource)
        {
            // A null or empty string leaves the current image as it is; any other text must be
            // valid Base64, since Convert.FromBase64String throws FormatException on bad input.
            if (!string.IsNullOrEmpty(imageSource))
            {
                // Converting Base64 image string to Image byte Data.
                byte[] imageBytes = Convert.FromBase64String(imageSource);


                Bitmap bitmap = BitmapFactory.DecodeByteArray(imageBytes, 0, imageBytes.Length);

                var patientImage = (view.FindViewById(GetResourceIdFromContext("BannerPatientImage")) as ImageView);
                // A layout without a BannerPatientImage view simply shows no picture.
                if (patientImage != null)
                {
                    patientImage.SetImageBitmap(bitmap);
                }
            }
        }
        /// <summary>
        /// Each text setter maps null to an empty string, so a cleared property blanks its label
        /// instead of leaving the old value.
        /// </summary>
        public void setTitle(string name)
        {
            (view.FindViewById<TextView>(GetResourceIdFromContext("PatientsMenuTextLabel"))).Text = name == null ? string.Empty : name;
        }
        public void setDOB(string dob)
        {
            (view.FindViewById<TextView>(GetResourceIdFromContext("BannerDobLabel"))).Text = dob == null ? string.Empty : dob;
        }
        /// <summary>
        /// Wraps the age in parentheses, so "42" is shown as "(42)"; null gives empty text with no
        /// parentheses.
        /// </summary>
        public void setAge(string age)
        {
            (view.FindViewById<TextView>(GetResourceIdFromContext("BannerAgeLabel"))).Text = age == null ? string.Empty : "(" + age + ")";
        }
        public void setGender(string gender)
        {
            (view.FindViewById<TextView>(GetResourceIdFromContext("BannerGenderLabel"))).Text = gender == null ? string.Empty : gender;
        }
        public void setVisitCareLevel(string visitcarelevel)
        {
            (view.FindViewById<TextView>(GetResourceIdFromContext("BannerVisitCareLevelLabel"))).Text = visitcarelevel == null ? string.Empty : visitcarelevel;
        }
        public void setLocation(string location)
        {
            (view.FindViewById<TextView>(GetResourceIdFromContext("BannerLocationLabel"))).Text = location == null ? string.Empty : location;
        }
        public void setAllergy(AllergyStatus allergy)
        {
            // On other idioms the allergy image is left untouched.
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                switch (allergy)
                {
                    case AllergyStatus.Present:
                        (view.FindViewById<ImageView>(GetResourceIdFromContext("BannerAllergyStatusImage"))).SetImageDrawable(ResourceManager.GetDrawable(this.Resources, "Allergies_Present.png"));
                        break;
                    case AllergyStatus.Unknown:
                        (view.FindViewById<ImageView>(GetResourceIdFromContext("BannerAllergyStatusImage"))).SetImageDrawable(ResourceManager.GetDrawable(this.Resources, "Allergies_Unknown.png"));
                        break;
                    case AllergyStatus.NoKnownAllergies:
                        (view.FindViewById<ImageView>(GetResourceIdFromContext("BannerAllergyStatusImage"))).SetImageDrawable(ResourceManager.GetDrawable(this.Resources, "Allergies_NoKnown.png"));
                        break;
                    // Unassessed and any value outside the three named cases share the Unassessed
                    // image.
                    case AllergyStatus.Unassessed:
                    default:
                        (view.FindViewById<ImageView>(GetResourceIdFromContext("BannerAllergyStatusImage"))).SetImageDrawable(ResourceManager.GetDrawable(this.Resources, "Allergies_Unassessed.png"));
                        break;
                }
            }
        }
        public void setCodeStatus(string codestatus)
        {
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                (view.FindViewById<TextView>(GetResourceIdFromContext("BannerCodeStatusLabel"))).Text = codestatus == null ? string.Empty : codestatus;
            }
        }
        public void setMRN(string mrn)
        {
            (view.FindViewById<TextView>(GetResourceIdFromContext("BannerMRNLabel"))).Text = mrn == null ? string.Empty : mrn;
        }
        public void setVisitID(string visitID)
        {
            (view.FindViewById<TextView>(GetResourceIdFromContext("BannerVisitIdLabel"))).Text = visitID == null ? string.Empty : visitID;
        }
    }
}
