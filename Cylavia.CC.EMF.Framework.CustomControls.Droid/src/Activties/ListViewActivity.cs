/*
 * Shows the string array passed in the launching intent as a single-choice list with 10-pixel
 * margins; tapping an entry records it, broadcasts it and closes the screen. It inherits from
 * BaseActivity, which sets the window's Secure flag when EMFDisableScreenShotHelper.IsEnable is
 * true.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using System;

namespace Cylavia.CC.EMF.Framework.CustomControls.Droid.Activties
{
    [Activity(Label = "Select")]
    public class ListViewActivity : BaseActivity
    {
        private ListView listView;

        public string[] ListItems
        {
            get;
            set;
        }

        public string SelectedItem
        {
            get;
            set;
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            ActionBar.SetHomeButtonEnabled(true);
            ActionBar.SetDisplayHomeAsUpEnabled(true);

            // The caller must put a string array under the "ListItems" extra before starting this
            // activity, since it becomes the adapter's data.
            ListItems = Intent.GetStringArrayExtra("ListItems");

            LinearLayout.LayoutParams layoutParam = new LinearLayout.LayoutParams(
                LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent
            );

            LinearLayout rootLayout = new LinearLayout(this);
            rootLayout.Orientation = Orientation.Vertical;
            rootLayout.LayoutParameters = layoutParam;

            LinearLayout.LayoutParams subLayoutParams = new LinearLayout.LayoutParams(
                LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent
            );

            // Layout margins are raw pixels and are not scaled by screen density.
            subLayoutParams.LeftMargin = 10;
            subLayoutParams.RightMargin = 10;
            subLayoutParams.TopMargin = 10;
            subLayoutParams.BottomMargin = 10;

            listView = new ListView(this);
            listView.LayoutParameters = subLayoutParams;
            listView.Adapter = new ArrayAdapter(this, Android.Resource.Layout.SimpleListItemSingleChoice, ListItems);
            listView.ChoiceMode = ChoiceMode.Single;
            listView.ItemClick += ListView_ItemClick;

            rootLayout.AddView(listView);

            SetContentView(rootLayout);
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            return base.OnCreateOptionsMenu(menu);
        }

        /// <summary>
        /// Any menu item, including the home-as-up button enabled above, finishes the screen
        /// without sending a selection broadcast.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            Finish();
            return base.OnOptionsItemSelected(item);
        }

        private void ListView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // The click position indexes ListItems directly, which holds because the adapter was
            // built from this same array.
            SelectedItem = ListItems[e.Position];
            // Listeners must register for this exact action and read the "SelectedItem" extra; the
            // broadcast goes only to this app's own receivers, and is sent before the screen closes.
            Intent filterIntent = new Intent("com.example.emf.droid.activities.listviewactivity.selecteditem");
            filterIntent.SetPackage(PackageName);
            filterIntent.PutExtra("SelectedItem", SelectedItem);
            SendBroadcast(filterIntent);
            Finish();
        }
    }
}
