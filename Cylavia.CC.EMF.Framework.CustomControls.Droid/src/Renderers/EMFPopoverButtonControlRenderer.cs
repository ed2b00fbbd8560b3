/*
 * Renders a button that opens a popover when tapped, or when IsPopoverShown becomes true. The
 * popover is a popup window showing ContentToDisplay, placed just below the button and centred on
 * it horizontally. When IsPopoverShown becomes false, the popover is dismissed. Each opening
 * builds a new TextView and PopupWindow. Their size, stroke, corner radius and background colour
 * come from the control's properties. While a popover is showing, OnSizeChanged moves it so that
 * it stays centred on the resized button.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Graphics.Drawables.Shapes;
using Android.Views;
using Android.Widget;
using Cylavia.CC.EMF.Framework.CustomControls;
using Cylavia.CC.EMF.Framework.CustomControls.Droid.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Rect = Android.Graphics.Rect;

[assembly: ExportRenderer(typeof(EMFPopoverButtonControl), typeof(EMFPopoverButtonControlRenderer))]
namespace Cylavia.CC.EMF.Framework.CustomControls.Droid.Renderers
{
	class EMFPopoverButtonControlRenderer : ButtonRenderer
	{
		private EMFPopoverButtonControl _emfPopoverButtonControl;
		private PopupWindow _popupWindow;
		private TextView _textView;

		protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
		{
			base.OnSizeChanged(w, h, oldw, oldh);
			// Only a popover that is showing is moved; a closed one is placed afresh when it next
			// opens.
			if (_popupWindow != null && _popupWindow.IsShowing)
			{
				Rect dimensions = GetViewBoundsOnScreen(this.Control);
				// Left offset that centres the popover on the button, e.g. a button at 50 with w 400
				// and popover width 200 gives 150.
				int popupLeft = dimensions.Left + w / 2 - _popupWindow.Width / 2;
				// For Update, -1 as width and height keeps the popover's current size, so only its
				// position changes.
				_popupWindow.Update(popupLeft, dimensions.Bottom, -1, -1);
			}
		}

		protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Button> e)
		{
			base.OnElementChanged(e);
			// Unhooking the old element stops it from opening popovers through this renderer.
			if (e.OldElement != null)
				e.OldElement.Clicked -= Element_Clicked;
			_emfPopoverButtonControl = e.NewElement as EMFPopoverButtonControl;
			// The handler is added to whichever element is current when the renderer gets a new
			// element, and taken off the element it had before.
			Element.Clicked += new EventHandler(Element_Clicked);
		}

		private void Element_Clicked(object sender, EventArgs e)
		{
			this.DisplayPopup();
		}

		private void DisplayPopup()
		{
			var dimensions = GetViewBoundsOnScreen(this.Control);
			// The popover's top edge is the button's bottom edge on screen.
			this.ShowPopup(dimensions.Left, dimensions.Bottom);
		}

		private void DismissPopup()
		{
			// Nothing to dismiss if no popover was ever built.
			if (_popupWindow != null)
			{
				_popupWindow.Dismiss();
			}
		}

		protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// Only IsPopoverShown is handled here; every property change still reaches the base
			// class afterwards.
			if (e.PropertyName == "IsPopoverShown" && (_emfPopoverButtonControl != null))
			{
				if (_emfPopoverButtonControl.IsPopoverShown)
				{
					this.DisplayPopup();
				}
				else
				{
					this.DismissPopup();
				}
			}
			base.OnElementPropertyChanged(sender, e);
		}

		/// <summary>
		/// Builds a screen rectangle from the view's on-screen position plus its size. For example,
		/// a view at (40, 300) that is 200 by 60 gives Left 40, Top 300, Right 240 and Bottom 360.
		/// Returns null for a null view or when the location call throws.
		/// </summary>
		private Rect GetViewBoundsOnScreen(Android.Views.View v)
		{
			var screenLocation = new int[2];
			if (v == null)
				return null;
			try
			{
				v.GetLocationOnScreen(screenLocation);
			}
			catch
			{
				return null;
			}

			var screenBounds = new Rect { Left = screenLocation[0], Top = screenLocation[1] };
			screenBounds.Right = screenBounds.Left + v.Width;
			screenBounds.Bottom = screenBounds.Top + v.Height;

			return screenBounds;
		}

		private void ShowPopup(int left, int top)
		{
			_textView = new TextView(this.Context);
			_textView.SetPadding(10, 10, 10, 10);
			_textView.SetTextColor(Android.Graphics.Color.Black);
			_textView.TextSize = 17;
			_textView.TextAlignment = Android.Views.TextAlignment.Center;
			_textView.TextDirection = TextDirection.Locale;
			_textView.Text = _emfPopoverButtonControl.ContentToDisplay;
			// Created with wrap-content size, which the next two lines replace with the control's
			// fixed PopoverHeight and PopoverWidth.
			_popupWindow = new PopupWindow(_textView, ViewGroup.LayoutParams.WrapContent,
				ViewGroup.LayoutParams.WrapContent);
			_popupWindow.Height = _emfPopoverButtonControl.PopoverHeight;
			_popupWindow.Width = _emfPopoverButtonControl.PopoverWidth;
			_popupWindow.SetBackgroundDrawable(this.GetShape());
			_popupWindow.OutsideTouchable = true;
			// Same centring as in OnSizeChanged, using this renderer's current Width.
			int popupLeft = left + this.Width / 2 - _popupWindow.Width / 2;
			// The renderer, which is on screen, lends the popover its window.
			_popupWindow.ShowAtLocation(this, GravityFlags.Left | GravityFlags.Top, popupLeft, top);
		}

		/// <summary>
		/// RoundRectShape takes eight radii, an x and y pair per corner, so all four corners get
		/// RoundedRectRadi. The null inset leaves the rectangle solid. ParseColor throws on a
		/// string Android cannot read as a colour.
		/// </summary>
		private Drawable GetShape()
		{
			var shape = new ShapeDrawable(
				new RoundRectShape(new float[] {
						_emfPopoverButtonControl.RoundedRectRadi,
						_emfPopoverButtonControl.RoundedRectRadi,
						_emfPopoverButtonControl.RoundedRectRadi,
						_emfPopoverButtonControl.RoundedRectRadi,
						_emfPopoverButtonControl.RoundedRectRadi,
						_emfPopoverButtonControl.RoundedRectRadi,
						_emfPopoverButtonControl.RoundedRectRadi,
						_emfPopoverButtonControl.RoundedRectRadi }, null, null))
			{
				Paint =
				{
					StrokeWidth = _emfPopoverButtonControl.StrokeWidth,
					Color = Android.Graphics.Color.ParseColor(_emfPopoverButtonControl.PopoverBackgroundColor)
				}
			};
			return shape;
		}
	}
}
