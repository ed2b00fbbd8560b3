/*
 * Restyles the activity's action bar before every draw and gives each tab a centred TextView with
 * the tab's text. The text uses the EMFTabbedPage's FontSize in points and its TextColor, or white
 * when TextColor is Default. In landscape (rotation 90 or 270) the action bar itself gets the
 * page's BackgroundColor. In portrait the action bar is transparent and the stacked tab bar gets
 * the colour. Context must be an Activity with an ActionBar.
 */
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Cylavia.CC.EMF.Framework.CustomControls.Droid.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(Cylavia.CC.EMF.Framework.CustomControls.EMFTabbedPage), typeof(EMFTabbedPageRenderer))]
namespace Cylavia.CC.EMF.Framework.CustomControls.Droid.Renderers
{
    public class EMFTabbedPageRenderer : TabbedRenderer
    {
        protected override void DispatchDraw(Canvas canvas)
        {
            EMFTabbedPage model = Element as EMFTabbedPage;
            Activity activity = Context as Activity;

            if (model != null)
            {
                // Rotation of the default display, read through the window manager service.
                var rotation = Context.GetSystemService(Context.WindowService).JavaCast<Android.Views.IWindowManager>().DefaultDisplay.Rotation;
                if (rotation == (SurfaceOrientation.Rotation90) || rotation == (SurfaceOrientation.Rotation270))
                {
                    activity.ActionBar.SetBackgroundDrawable(new ColorDrawable(model.BackgroundColor.ToAndroid()));
                }
                else
                {
                    activity.ActionBar.SetBackgroundDrawable(new ColorDrawable(Android.Graphics.Color.Transparent));
                    activity.ActionBar.SetStackedBackgroundDrawable(new ColorDrawable(model.BackgroundColor.ToAndroid()));
                }
            }

            // Runs on every DispatchDraw, so the tab views are rebuilt each time the renderer
            // draws.
            for (int i = 0; i < activity.ActionBar.TabCount; i++)
            {
                var tab = activity.ActionBar.GetTabAt(i);
                if (tab == null)
                {
                    // Leaves the whole method at the first null tab, skipping base.DispatchDraw as
                    // well.
                    return;
                }
                // Clears any custom view from an earlier pass before a new one is set.
                tab.SetCustomView(null);
                var textView = new TextView(Context)
                {
                    LayoutParameters =
                        new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent,
                                                   ViewGroup.LayoutParams.MatchParent)
                };
                textView.Text = tab.Text;
                textView.Gravity = GravityFlags.Center;

                // For a page that is not an EMFTabbedPage, the method leaves here after clearing
                // only the first tab's custom view, and base.DispatchDraw is not called.
                if (model == null)
                {
                    return;
                }

                // The font size is applied in points, not scaled pixels.
                textView.SetTextSize(global::Android.Util.ComplexUnitType.Pt, model.FontSize);

                if (model.TextColor != Xamarin.Forms.Color.Default)
                {
                    textView.SetTextColor(model.TextColor.ToAndroid());
                }
                else
                {
                    textView.SetTextColor(Android.Graphics.Color.White);
                }

                tab.SetCustomView(textView);
            }

            // The base class draws only after the tabs have their new views.
            base.DispatchDraw(canvas);
        }
    }
}
