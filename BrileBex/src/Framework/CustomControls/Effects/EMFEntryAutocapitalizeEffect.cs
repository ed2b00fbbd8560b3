/*
 * Routing effect resolved by its name to a platform effect, carrying the entry's capitalization
 * mode.
 */
namespace Cylavia.CC.EMF.Framework.CustomControls.Effects {
	using Cylavia.CC.EMF.Framework.Common.Enums;
	using Xamarin.Forms;

	public class EMFEntryAutocapitalizeEffect: RoutingEffect {
		public EMFEntryAutocapitalizeType AutocapitalizeType { get; set; }
		public EMFEntryAutocapitalizeEffect()
			: base("CustomControls.EMFEntryAutocapitalizeEffect") {
			// Defaults to Words until a caller sets another mode.
			AutocapitalizeType = EMFEntryAutocapitalizeType.Words;
		}
	}
}
