/*
 * Opens a popup whenever an item in the control's inner list view is selected. The popup has a
 * bold header and, below it, a scrollable two-column table of the control's Details, with each key
 * beside its value. Size, colours, text sizes and the rounded background all come from the
 * control's properties, and every selection builds a new popup. InnerListView must be set by the
 * time the renderer receives the element, or OnElementChanged throws.
 */
using System;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Graphics.Drawables.Shapes;
using Android.Views;
using Android.Widget;
using Cylavia.CC.EMF.Framework.CustomControls;
using Cylavia.CC.EMF.Framework.CustomControls.Droid.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(EMFPopoverListViewControl), typeof(EMFPopoverListViewControlRenderer))]
namespace Cylavia.CC.EMF.Framework.CustomControls.Droid.Renderers
{
	public class EMFPopoverListViewControlRenderer : ViewRenderer<EMFPopoverListViewControl, Android.Views.View>
	{
		protected EMFPopoverListViewControl  popoverListViewControl;

		protected override void OnElementChanged(ElementChangedEventArgs<EMFPopoverListViewControl> e)
		{
			base.OnElementChanged(e);

			// The handler is moved off the previous element's list so it no longer opens popups
			// for it.
			if (e.OldElement?.InnerListView != null)
			{
				e.OldElement.InnerListView.ItemSelected -= ListItemSelected;
			}

			popoverListViewControl = e.NewElement;

			EMFListView listView = popoverListViewControl.InnerListView;

			if (listView==null)
			{
				throw new Exception("InnerListView property is null, Please set and try again.");
			}

			// The handler does not use which item was selected; the popup always shows Details.
			listView.ItemSelected += ListItemSelected;

		}

		void ListItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			// Vertical, so the header sits above the scrolling table.
			var linearLayout = new LinearLayout(this.Context) { Orientation = Orientation.Vertical };
			linearLayout.SetGravity(GravityFlags.Top);

			linearLayout.AddView(this.GetHeaderRow(popoverListViewControl.HeaderText));
			TableLayout tableLayout = this.GetTableView();

			// The table sits in a ScrollView so rows beyond PopoverHeight can be scrolled into
			// view.
			Android.Widget.ScrollView scrollView = new Android.Widget.ScrollView(this.Context);
			scrollView.AddView(tableLayout);
			linearLayout.AddView(scrollView);
			// The final false makes the popup not focusable.
			var popupWindow = new PopupWindow(linearLayout, popoverListViewControl.PopoverWidth, popoverListViewControl.PopoverHeight, false);
			popupWindow.SetBackgroundDrawable(GetShape());
			popupWindow.OutsideTouchable = true;
			int topMargin = 0;
			// Shown centred vertically on the screen. The view passed only supplies a window
			// token, so it is this renderer, which is on screen, not the popup's own content.
			popupWindow.ShowAtLocation(this, GravityFlags.CenterVertical, 0, topMargin);
		}

		private Android.Views.View GetHeaderRow(string HeaderText)
		{
			var linearLayout = new LinearLayout(this.Context);
			linearLayout.SetGravity(GravityFlags.CenterHorizontal);

			TextView txtview = new TextView(this.Context);
			// HeaderTextSize is read in density-independent pixels.
			txtview.SetTextSize(Android.Util.ComplexUnitType.Dip, popoverListViewControl.HeaderTextSize);
			txtview.SetText(HeaderText, TextView.BufferType.Normal);
			txtview.SetTextColor(Android.Graphics.Color.ParseColor(popoverListViewControl.ListHeaderColor));
			txtview.SetTypeface(Typeface.Default, Android.Graphics.TypefaceStyle.Bold);
			txtview.TextAlignment = Android.Views.TextAlignment.ViewStart;
			txtview.SetPadding(5, 25, 5, 5);

			linearLayout.AddView(txtview);

			return linearLayout;
		}

		private TableLayout GetTableView()
		{
			TableLayout tableLayout = new TableLayout(this.Context);
			tableLayout.SetPadding(5, 5, 5, 5);
			//enable optimizations
			tableLayout.SetLayerType(LayerType.Hardware, null);
			//remove all click & focus functions from the table
			tableLayout.Focusable = false;
			tableLayout.Clickable = false;

			// One row per Details entry; with no entries the popup shows only the header.
			foreach (var item in this.popoverListViewControl.Details)
			{
				var tableRow = new TableRow(this.Context);

				TextView txtviewLeft = new TextView(this.Context);
				// The key column is fixed at 250 pixels and the value column takes the rest: a
				// PopoverWidth of 600 leaves 350.
				txtviewLeft.SetWidth(250);
				txtviewLeft.SetTextSize(Android.Util.ComplexUnitType.Dip, this.popoverListViewControl.ListItemTextSize);
				txtviewLeft.SetText(item.Key, TextView.BufferType.Normal);
				txtviewLeft.SetTextColor(Android.Graphics.Color.ParseColor(this.popoverListViewControl.ListItemKeyColor));
				txtviewLeft.SetPadding(5, 5, 5, 0);
				txtviewLeft.SetTypeface(Typeface.Default, Android.Graphics.TypefaceStyle.Bold);

				// Indexes 0 and 1 put the key in the first column and the value in the second.
				tableRow.AddView(txtviewLeft, 0);

				TextView txtviewRight = new TextView(this.Context);
				txtviewRight.SetWidth(this.popoverListViewControl.PopoverWidth - 250);
				// Long values wrap to at most three lines.
				txtviewRight.SetMaxLines(3);
				txtviewRight.SetTextSize(Android.Util.ComplexUnitType.Dip, this.popoverListViewControl.ListItemTextSize);
				txtviewRight.SetText(item.Value, TextView.BufferType.Normal);
				txtviewRight.SetTextColor(Android.Graphics.Color.ParseColor(this.popoverListViewControl.ListItemValueColor));
				txtviewRight.SetPadding(5, 5, 5, 0);
				txtviewRight.SetTypeface(Typeface.Default, Android.Graphics.TypefaceStyle.Normal);

				tableRow.AddView(txtviewRight, 1);

				tableLayout.AddView(tableRow);
			}

			return tableLayout;
		}

		/// <summary>
		/// Builds the same rounded background as the popover button: eight equal radii, two per
		/// corner, filled with PopoverBackgroundColor.
		/// </summary>
		private Drawable GetShape()
		{
			var shape = new ShapeDrawable(
				new RoundRectShape(new float[] {
						this.popoverListViewControl.RoundedRectRadi,
						this.popoverListViewControl.RoundedRectRadi,
						this.popoverListViewControl.RoundedRectRadi,
						this.popoverListViewControl.RoundedRectRadi,
						this.popoverListViewControl.RoundedRectRadi,
						this.popoverListViewControl.RoundedRectRadi,
						this.popoverListViewControl.RoundedRectRadi,
						this.popoverListViewControl.RoundedRectRadi }, null, null));
			shape.Paint.StrokeWidth = this.popoverListViewControl.StrokeWidth;
			shape.Paint.Color = Android.Graphics.Color.ParseColor(this.popoverListViewControl.PopoverBackgroundColor);
			return shape;
		}
	}
}
