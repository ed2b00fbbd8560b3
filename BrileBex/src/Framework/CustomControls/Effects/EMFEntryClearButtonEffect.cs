/*
 * Routing effect resolved by its name to a platform effect; it carries no settings.
 */
namespace Cylavia.CC.EMF.Framework.CustomControls.Effects {
    using Xamarin.Forms;

    public class EMFEntryClearButtonEffect : RoutingEffect {
        public EMFEntryClearButtonEffect() : base("CustomControls.EMFEntryClearButtonEffect") {}
    }
}
