using Android.Widget;
using Cylavia.CC.EMF.Framework.CustomControls.Droid.Effects;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportEffect(typeof(EMFEntryAutocorrectEffect), "EMFEntryAutocorrectEffect")]
namespace Cylavia.CC.EMF.Framework.CustomControls.Droid.Effects
{
    /// <summary>
    /// Turns suggestions off when the shared effect disables autocorrect; enabling it leaves the
    /// input type unchanged.
    /// </summary>
    public class EMFEntryAutocorrectEffect : PlatformEffect
    {
        protected override void OnAttached()
        {
            if (Control is EditText control)
            {
                if (Element?.Effects?.FirstOrDefault(e => e is Cylavia.CC.EMF.Framework.CustomControls.Effects.EMFEntryAutocorrectEffect) is Cylavia.CC.EMF.Framework.CustomControls.Effects.EMFEntryAutocorrectEffect customEffect)
                {
                    if (!customEffect.IsAutocorrect)
                    {
                        // These flags are added to the existing input type, and the visible
                        // password variation is included alongside the no-suggestions flag where
                        // the entry has no variation of its own (a password or an email keeps it).
                        var variation = (control.InputType & Android.Text.InputTypes.MaskVariation) == 0
                            ? Android.Text.InputTypes.TextVariationVisiblePassword : Android.Text.InputTypes.Null;
                        control.InputType = control.InputType | Android.Text.InputTypes.TextFlagNoSuggestions
                            | variation;
                    }
                }
            }
        }

        protected override void OnDetached()
        {
        }
    }
}
