/*
 * Routing effect resolved by its name to a platform effect, carrying the keyboard action button's
 * text.
 */
namespace Cylavia.CC.EMF.Framework.CustomControls.Effects {
    using Xamarin.Forms;

    public class EMFKeyboardActionButtonTextEffect : RoutingEffect {
        public string DoneText { get; set; }
        public EMFKeyboardActionButtonTextEffect() : base ("CustomControls.EMFKeyboardActionButtonTextEffect"){}
    }
}
