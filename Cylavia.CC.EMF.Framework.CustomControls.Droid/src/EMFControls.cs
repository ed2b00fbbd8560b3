using System;
using Xamarin.Forms;
using Environment = System.Environment;

namespace Cylavia.CC.EMF.Framework.CustomControls.Droid
{
	public static class EMFControls
	{
		/// <summary>
		/// Call this once, because each call adds another handler.
		/// </summary>
		public static void Init() {

			//Wire up to have the StyleId assigned to Xamarin View as the Droid View content-description
			Xamarin.Forms.Forms.ViewInitialized += (sender, e) =>
				{
					// Views without a StyleId keep their existing content description.
					if (e.NativeView != null && !string.IsNullOrWhiteSpace(e.View.StyleId))
					{
						e.NativeView.ContentDescription = e.View.StyleId;
					}
				};

		}
	}
}
