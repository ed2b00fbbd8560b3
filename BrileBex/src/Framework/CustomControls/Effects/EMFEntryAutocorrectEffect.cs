/*
 * Routing effect resolved by its name to a platform effect, carrying whether autocorrect is on.
 */
namespace Cylavia.CC.EMF.Framework.CustomControls.Effects {
    using Xamarin.Forms;

    public class EMFEntryAutocorrectEffect : RoutingEffect {
        public bool IsAutocorrect { get; set; }
        public EMFEntryAutocorrectEffect() : base("CustomControls.EMFEntryAutocorrectEffect") {}
    }
}
