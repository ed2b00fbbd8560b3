/*
 * Renders each of the framework's custom controls through FrameworkPhone.Render on a device
 * session, drives it on the main thread with clicks, touches, property changes or phone.Send
 * answers, and checks the native views, popup windows and drawn pixels that result. Sizes given to
 * Render and Layout are in Forms units. The numbers in the assertions assume 3 pixels per unit on
 * a 1080 by 1920 display, so 300 units are 900 pixels. The helpers at the end dispatch a touch at
 * a fixed height, look up view ids by resource name and collect texts in view-tree order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AndroidDevice;
using BrileBex.Tests.OnDevice;
using Cylavia.CC.EMF.Framework.CustomControls;
using Cylavia.CC.EMF.Framework.CustomControls.Controls;
using Cylavia.CC.EMF.Framework.CustomControls.DynamicCells;
using Cylavia.CC.EMF.Framework.CustomControls.Helpers;
using Cylavia.CC.EMF.Framework.CustomControls.Models;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using Xunit;
using AView = Android.Views.View;

namespace BrileBex.Tests.Framework
{
    /// <summary>Each of the framework's renderers on its control, on the phone.</summary>
    [Collection("Settings")]
    public class RendererTests
    {
        [Fact]
        public void RoundedBoxIsDrawnFilledWithItsBorderInsideTheView()
        {
            using var session = new Session();
            var box = new RoundedBox { BackgroundColor = Xamarin.Forms.Color.Red, BorderColor = "#0000FF", BorderThickness = 1, CornerRadius = 4 };
            var renderer = FrameworkPhone.Render(box, 20, 10);
            // Away from its parent's corner (12 px right, 6 px down), it still draws in its own bounds.
            FrameworkPhone.OnMain(() => { box.Layout(new Rectangle(4, 2, 20, 10)); renderer.UpdateLayout(); });
            // 60 by 30 pixels is the box's 20 by 10 units at 3 pixels each, so the bitmap holds
            // exactly the box.
            var bitmap = Bitmap.CreateBitmap(60, 30, Bitmap.Config.Argb8888);

            renderer.View.Draw(new Canvas(bitmap));

            // Worked pixels: (30, 1) is on the middle of the top edge and (1, 15) on the middle of
            // the left edge, both inside the 1-unit, 3-pixel border, so blue. (30, 15) is the
            // centre, so red fill. (0, 0) lies outside the 4-unit, 12-pixel rounded corner, so it
            // stays transparent.
            Assert.Equal(Android.Graphics.Color.ParseColor("#0000FF").ToArgb(), bitmap.GetPixel(30, 1));
            Assert.Equal(Android.Graphics.Color.ParseColor("#0000FF").ToArgb(), bitmap.GetPixel(1, 15));
            Assert.Equal(Android.Graphics.Color.ParseColor("red").ToArgb(), bitmap.GetPixel(30, 15));
            Assert.Equal(0, bitmap.GetPixel(0, 0));
        }

        [Fact]
        public void SmartFontLabelShrinksItsFontUntilTheTextFitsAndAgainWhenTheTextChanges()
        {
            using var session = new Session();
            var label = new EMFSmartFontLabel { Text = new string('x', 38), FontSize = 20, MinimumFontSize = 6, CharacterLimit = 10 };

            // Text set before the layout, as XAML sets it: the 300-unit label is 900 pixels, where
            // 38 characters fit at 15 (38 x 15 x 3 / 2 = 855).
            var renderer = FrameworkPhone.Render(label, 300, 20);
            // At 16 the text would need 38 x 16 x 3 / 2 = 912 pixels, over the 900 available, so
            // 15 is the largest size that fits.
            Assert.Equal(15, label.FontSize);

            // Half the 1080-pixel display is 540 pixels: 40 characters fit at 9.
            FrameworkPhone.OnMain(() =>
            {
                // Both changes run in one main-thread call and the size is worked out again for
                // the new text: 40 x 9 x 3 / 2 = 540 fits exactly, while 10 would need 600.
                label.WidthPercentage = 50;
                label.Text = new string('x', 40);
            });
            Assert.Equal(9, label.FontSize);

            // A renderer let go of its label is left with no element.
            FrameworkPhone.OnMain(() => renderer.SetElement(null));
            // No crash is recorded on the phone after the detach.
            Assert.Null(session.Phone.Crash);
        }

        [Fact]
        public void PopoverButtonShowsItsContentUnderTheButtonWhenClickedAndHidesWhenToldTo()
        {
            using var session = new Session();
            var phone = session.Phone;
            var button = new EMFPopoverButtonControl { Text = "Info", ContentToDisplay = "Room 12, bed B", PopoverWidth = 300, PopoverHeight = 120 };
            var renderer = (ButtonRenderer)FrameworkPhone.Render(button, 100, 40);
            // 50 units (150 px) from the screen's left edge: the 300 px popover is centred under the 300 px button.
            FrameworkPhone.OnMain(() => { button.Layout(new Rectangle(50, 0, 100, 40)); renderer.UpdateLayout(); });

            FrameworkPhone.OnMain(() => renderer.Control.PerformClick());

            // The latest window on the phone is taken as the one the click opened.
            var popup = phone.Windows.OfType<PopupWindow>().Last();
            Assert.Equal("Room 12, bed B", ((TextView)popup.ContentView).Text);
            // Worked: the popover keeps its 300 by 120 pixel size, X is 150 (50 units x 3), and Y
            // is 120, the bottom of the 40-unit button (40 x 3).
            Assert.Equal(new[] { 300, 120, 150, 120 }, new[] { popup.Width, popup.Height, popup.X, popup.Y });
            Assert.Equal(Android.Graphics.Color.ParseColor("#f3f3f3"), ((Android.Graphics.Drawables.ShapeDrawable)popup.Background).Paint.Color);
            FrameworkPhone.OnMain(() => popup.Dismiss());

            FrameworkPhone.OnMain(() => button.IsPopoverShown = true);
            popup = phone.Windows.OfType<PopupWindow>().Last();
            Assert.True(popup.IsShowing);
            FrameworkPhone.OnMain(() => button.IsPopoverShown = false);
            // Clearing the flag both hides the popup and takes it off the phone's window list.
            Assert.False(popup.IsShowing);
            Assert.DoesNotContain(popup, phone.Windows);
        }

        [Fact]
        public void PopoverListShowsTheDetailsOfTheChosenItem()
        {
            using var session = new Session();
            var phone = session.Phone;
            var list = new EMFListView { ItemsSource = new[] { "Bed 1", "Bed 2" } };
            var control = new EMFPopoverListViewControl
            {
                InnerListView = list,
                HeaderText = "Bed 2",
                PopoverWidth = 600,
                PopoverHeight = 400,
                Details = new List<PopoverListDetail> { new PopoverListDetail { Key = "Unit", Value = "4 West" }, new PopoverListDetail { Key = "Status", Value = "Dirty" } },
            };
            FrameworkPhone.Render(control, 360, 300);

            // Selecting the item in the inner list is what opens the popover.
            FrameworkPhone.OnMain(() => list.SelectedItem = "Bed 2");

            var popup = phone.Windows.OfType<PopupWindow>().Last();
            FrameworkPhone.OnMain(() => popup.Dismiss());
            var texts = Texts(popup.ContentView);
            // The header text comes first, then each detail's key and value in list order.
            Assert.Equal(new[] { "Bed 2", "Unit", "4 West", "Status", "Dirty" }, texts);
            // As with the popover button, the popover size comes out as given, not scaled by 3.
            Assert.Equal(new[] { 600, 400 }, new[] { popup.Width, popup.Height });
        }

        [Fact]
        public void PatientBannerShowsEachChangedValueAndTheAllergyImageOnATablet()
        {
            using var session = new Session();
            var banner = new EMFPatientBannerExtended();
            // The idiom is switched before rendering so the banner is built as on a tablet; the
            // finally puts the phone idiom back so later tests do not inherit it.
            FrameworkPhone.OnMain(() => Device.SetIdiom(TargetIdiom.Tablet));
            try
            {
                var renderer = (ViewRenderer<EMFPatientBannerExtended, AView>)FrameworkPhone.Render(banner, 360, 80);

                // The values are set after rendering, so each label is checked to follow its
                // property's change.
                FrameworkPhone.OnMain(() =>
                {
                    banner.PatientName = "Ann Lee";
                    banner.Age = "42";
                    banner.MRN = "M100";
                    banner.AllergyStatus = "Present";
                    banner.CodeStatus = "Full Code";
                });

                Assert.Equal("Ann Lee", Label(renderer.Control, "PatientsMenuTextLabel"));
                Assert.Equal("(42)", Label(renderer.Control, "BannerAgeLabel"));
                Assert.Equal("M100", Label(renderer.Control, "BannerMRNLabel"));
                Assert.Equal("Full Code", Label(renderer.Control, "BannerCodeStatusLabel"));
                var image = (Android.Graphics.Drawables.BitmapDrawable)renderer.Control.FindViewById<ImageView>(Id("BannerAllergyStatusImage")).Drawable;
                // With AllergyStatus "Present", the image's top-left pixel is expected to carry
                // this colour.
                Assert.Equal(Android.Graphics.Color.ParseColor("#CB0000").ToArgb(), image.Bitmap.GetPixel(0, 0));
            }
            finally
            {
                FrameworkPhone.OnMain(() => Device.SetIdiom(TargetIdiom.Phone));
            }
        }

        [Fact]
        public void SwipeCellOpensToOneButtonWhenDraggedAndRaisesLongPressWhenHeld()
        {
            using var session = new Session();
            var phone = session.Phone;
            var cell = new SwipeCell { HeaderText = "Bed 4", LeftButtonText = "Clean", RightButtonText = "Skip", ButtonWidth = 150 };
            var clicked = new List<string>();
            cell.LeftButtonClick += (s, e) => clicked.Add("left");
            cell.LongPress += (s, e) => clicked.Add("long press");
            var row = FrameworkPhone.OnMain(() =>
            {
                // The native row comes from the cell renderer registered for SwipeCell, built with
                // no convert view and no parent.
                var view = Registrar.Registered.GetHandlerForObject<CellRenderer>(cell).GetCell(cell, null, null, Xamarin.Forms.Forms.Context);
                // Measured and laid out at exactly 600 by 150 pixels so that the child positions
                // read below are settled.
                view.Measure(MeasureSpec.MakeMeasureSpec(600, MeasureSpecMode.Exactly), MeasureSpec.MakeMeasureSpec(150, MeasureSpecMode.Exactly));
                view.Layout(0, 0, 600, 150);
                return (ViewGroup)view;
            });
            // The row's first child holds the button container as its child 0 and the header as
            // its child 1.
            var frame = (ViewGroup)row.GetChildAt(0);
            var header = frame.GetChildAt(1);

            // Worked: a 200-pixel drag to the right settles the header at 150, one ButtonWidth, so
            // the open cell shows only the left button.
            Touch(row, MotionEventActions.Down, 100);
            Touch(row, MotionEventActions.Move, 300);
            Touch(row, MotionEventActions.Up, 300);
            Assert.Equal(150, header.Left);
            FrameworkPhone.OnMain(() => ((ViewGroup)frame.GetChildAt(0)).GetChildAt(0).PerformClick());

            // A tap with no movement on the open cell closes it, and the header returns to 0.
            Touch(row, MotionEventActions.Down, 400);
            Touch(row, MotionEventActions.Up, 400);
            Assert.Equal(0, header.Left);

            Touch(row, MotionEventActions.Down, 100);
            // Holding for the platform's long-press timeout before lifting raises LongPress; the
            // drag and the tap before it added nothing to the list.
            System.Threading.Thread.Sleep(ViewConfiguration.LongPressTimeout);
            Touch(row, MotionEventActions.Up, 100);
            Assert.Equal(new[] { "left", "long press" }, clicked);
            Assert.Equal(new[] { "Bed 4", "Clean", "Skip" }, new[] { ((TextView)((ViewGroup)header).GetChildAt(0)).Text, Texts(frame.GetChildAt(0))[0], Texts(frame.GetChildAt(0))[1] });
        }

        [Fact]
        public void TabbedPageColoursTheTabBarAndStylesEachTab()
        {
            using var session = new Session();
            var page = new EMFTabbedPage { BackgroundColor = Xamarin.Forms.Color.Teal, TextColor = Xamarin.Forms.Color.Yellow, FontSize = 9 };
            page.Children.Add(new ContentPage { Title = "Jobs" });
            page.Children.Add(new ContentPage { Title = "Inbox" });
            var renderer = FrameworkPhone.Render(page, 360, 640);

            // Drawing the page into a full-screen bitmap runs a draw pass before the action bar is
            // inspected.
            FrameworkPhone.OnMain(() => renderer.View.Draw(new Canvas(Bitmap.CreateBitmap(1080, 1920, Bitmap.Config.Argb8888))));

            // The tab bar is the action bar of the activity behind Forms.Context.
            var bar = ((Android.App.Activity)Xamarin.Forms.Forms.Context).ActionBar;
            Assert.Equal(Xamarin.Forms.Color.Teal.ToAndroid(), ((Android.Graphics.Drawables.ColorDrawable)bar.StackedBackground).Color);
            var tabs = Enumerable.Range(0, bar.TabCount).Select(i => (TextView)bar.GetTabAt(i).CustomView).ToList();
            Assert.Equal(new[] { "Jobs", "Inbox" }, tabs.Select(t => t.Text));
            Assert.All(tabs, t => Assert.Equal(Xamarin.Forms.Color.Yellow.ToAndroid(), t.CurrentTextColor));
            Assert.All(tabs, t => Assert.Equal(60f, t.TextSize, 3));
        }

        [Fact]
        public void TimePickerSetsTheTimeFromItsDialogAndShowsItInTheChosenForm()
        {
            using var session = new Session();
            var phone = session.Phone;
            var picker = new EMFTimePicker { NullableTime = new TimeSpan(14, 5, 0) };
            var renderer = (ViewRenderer<Xamarin.Forms.TimePicker, EditText>)FrameworkPhone.Render(picker, 200, 40);
            // With no 24-hour flag set, 14:05 is shown in 12-hour form.
            Assert.Equal("02:05 PM", renderer.Control.Text);

            FrameworkPhone.OnMain(() => renderer.Control.PerformClick());
            // The click opens the time dialog, and the "answer" command sets it to 09:30.
            phone.Send("answer 09:30");

            Assert.Equal(new TimeSpan(9, 30, 0), picker.Time);
            Assert.Equal("09:30 AM", renderer.Control.Text);
            FrameworkPhone.OnMain(() => picker.Is24Hour = true);
            Assert.Equal("09:30", renderer.Control.Text);

            // A time set by code or a binding shows too.
            FrameworkPhone.OnMain(() => picker.NullableTime = new TimeSpan(16, 45, 0));
            Assert.Equal(new TimeSpan(16, 45, 0), picker.Time);
            Assert.Equal("16:45", renderer.Control.Text);
        }

        [Fact]
        public void MultiSelectDropDownTakesEachPickOutOfTheMenuUntilItIsSentBack()
        {
            using var session = new Session();
            var phone = session.Phone;
            var dropDown = new EMFDropDownControlExtended { MenuItems = new[] { "Linen", "Mop", "Gloves" } };
            var renderer = (ImageRenderer)FrameworkPhone.Render(dropDown, 40, 40);

            FrameworkPhone.OnMain(() => renderer.Control.PerformClick());
            var menu = phone.Windows.OfType<PopupMenu>().Last().Menu;
            // Item id 1 is "Mop", the same item that GetItem(1) reads by index below.
            FrameworkPhone.OnMain(() => menu.PerformIdentifierAction(1, 0));

            Assert.Equal("Mop", dropDown.SelectedMenu);
            // The pick is hidden from the menu, so it cannot be chosen twice until it is sent
            // back.
            Assert.False(menu.GetItem(1).IsVisible);
            FrameworkPhone.OnMain(() => dropDown.Renderer.Send("Mop"));
            Assert.True(menu.GetItem(1).IsVisible);
        }

        [Fact]
        public void SlidingOverlaySlidesUpOverItsPageAndBack()
        {
            using var session = new Session();
            var page = new OverlayContainerPage { SlidingOverlay = new SlidingOverlayView { HeightRequest = 200, Content = new Xamarin.Forms.Label { Text = "Filters" } } };
            // A page under the status and action bars, shorter than the 1920-pixel display.
            FrameworkPhone.Render(page, 360, 600);
            var overlay = FrameworkPhone.OnMain(() => Platform.GetRenderer(page.SlidingOverlay).View);
            // Worked: the 600-unit page is 1800 pixels tall, so Y 1800 puts the overlay just below
            // the page's bottom edge, out of sight.
            Assert.Equal(1800, overlay.GetY());

            FrameworkPhone.OnMain(() => page.ShowMenuAction());
            // Worked: the 200-unit overlay is 600 pixels, so when shown it sits at 1800 - 600 =
            // 1200, flush with the page bottom.
            Assert.Equal(new[] { 0f, 1200f }, new[] { overlay.GetX(), overlay.GetY() });
            Assert.True(page.OverlayShowing);

            FrameworkPhone.OnMain(() => page.HideMenuAction());
            Assert.Equal(1800, overlay.GetY());
            Assert.False(page.OverlayShowing);
        }

        private static void Touch(AView view, MotionEventActions action, float x)
        {
            // Down and event times are 0 and Y is fixed at 50 pixels, inside the 150-pixel row, so
            // only X and the action vary; the event is dispatched on the main thread.
            FrameworkPhone.OnMain(() => view.DispatchTouchEvent(MotionEvent.Obtain(0, 0, action, x, 50, 0)));
        }

        private static int Id(string name)
        {
            // Looks the name up under the "id" resource type in the resources of Forms.Context.
            return Xamarin.Forms.Forms.Context.Resources.GetIdentifier(name, "id", null);
        }

        private static string Label(AView view, string name)
        {
            return view.FindViewById<TextView>(Id(name)).Text;
        }

        /// <summary>The texts of the text views under the view, in order.</summary>
        private static string[] Texts(AView view)
        {
            // A TextView yields only its own text, and any other view that is not a ViewGroup
            // yields nothing. A group's children are visited by index, depth first, so a nested
            // group's texts come before those of its later siblings.
            if (view is TextView text)
                return new[] { text.Text };
            var group = view as ViewGroup;
            return group == null ? new string[0] : Enumerable.Range(0, group.ChildCount).SelectMany(i => Texts(group.GetChildAt(i))).ToArray();
        }
    }
}
