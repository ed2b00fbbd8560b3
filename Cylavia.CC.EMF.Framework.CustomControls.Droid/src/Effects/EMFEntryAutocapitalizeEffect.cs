using Android.Widget;
using Cylavia.CC.EMF.Framework.Common.Enums;
using Cylavia.CC.EMF.Framework.CustomControls.Droid.Effects;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ResolutionGroupName("CustomControls")]
[assembly: ExportEffect(typeof(EMFEntryAutocapitalizeEffect), "EMFEntryAutocapitalizeEffect")]
namespace Cylavia.CC.EMF.Framework.CustomControls.Droid.Effects
{
    /// <summary>
    /// Maps the shared autocapitalize effect's setting onto the native text view's input type and
    /// caps display.
    /// </summary>
    public class EMFEntryAutocapitalizeEffect : PlatformEffect
    {
        protected override void OnAttached()
        {
			if (Control is TextView control)
			{
				if (Element?.Effects?.FirstOrDefault(e => e is Cylavia.CC.EMF.Framework.CustomControls.Effects.EMFEntryAutocapitalizeEffect) is Cylavia.CC.EMF.Framework.CustomControls.Effects.EMFEntryAutocapitalizeEffect customEffect)
				{
					switch (customEffect.AutocapitalizeType)
					{
						case EMFEntryAutocapitalizeType.None:
							control.SetAllCaps(false);
							break;
						case EMFEntryAutocapitalizeType.Sentences:
							// Each case assigns the input type outright, a text class with its caps
							// flag, so any other flags already on the control are dropped.
							control.InputType = Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextFlagCapSentences;
							break;
						case EMFEntryAutocapitalizeType.Words:
							control.InputType = Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextFlagCapWords;
							break;
						case EMFEntryAutocapitalizeType.AllCharacters:
							control.InputType = Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextFlagCapCharacters;
							// The caps display is set only here and reset only by None, so
							// Sentences and Words keep whatever caps setting the view already had.
							control.SetAllCaps(true);
							break;
					}
				}
			}
		}

        protected override void OnDetached()
        {
        }
    }
}
