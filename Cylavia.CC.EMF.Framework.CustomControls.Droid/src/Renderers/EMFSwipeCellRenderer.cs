/*
 * Builds a swipe cell: a row of two buttons, each ButtonWidth wide at either end, lying under a
 * white header that covers them. Dragging the header slides it sideways. On release it either
 * snaps open by ButtonWidth or closes back to 0. A rightward drag reveals the left button, and a
 * leftward drag reveals the right one. A touch held still for at least the system long-press
 * timeout calls LongPressClicked instead. Button taps call the cell's LeftButtonClicked or
 * RightButtonClicked with this renderer. The drag offset and open state persist in fields from one
 * touch event to the next.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Cylavia.CC.EMF.Framework.CustomControls.DynamicCells;
using Cylavia.CC.EMF.Framework.CustomControls.Droid.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using View = Android.Views.View;
using Button = Android.Widget.Button;
using RelativeLayout = Android.Widget.RelativeLayout;

[assembly: ExportRenderer(typeof(SwipeCell), typeof(EMFSwipeCellRenderer))]
namespace Cylavia.CC.EMF.Framework.CustomControls.Droid.Renderers
{
    public class EMFSwipeCellRenderer : Xamarin.Forms.Platform.Android.ViewCellRenderer
    {

        /// <summary>
        /// Finger x within the header at the moment of Down.
        /// </summary>
        float _viewX;
        /// <summary>
        /// Current left offset of the header in pixels; positive means shifted right.
        /// </summary>
        int movedPoint;
        /// <summary>
        /// Set while the header rests shifted right, exposing the left button.
        /// </summary>
        bool isOpenLeft;
        /// <summary>
        /// Set while the header rests shifted left, exposing the right button.
        /// </summary>
        bool isOpenRight;
        View view;
        /// <summary>
        /// Milliseconds at Down, compared with the release time to detect a long press.
        /// </summary>
        long longclickpresstime;
        SwipeCell cellItem;

        protected override View GetCellCore(Cell item, View convertView, ViewGroup parent, Context context)
        {
            // Forms gives each cell a renderer of its own, so these fields hold this one cell and
            // its touch state.
            cellItem = (SwipeCell)item;

            // A new layout is built on every call; convertView is overwritten further down and not
            // reused.
            view = convertView;

            LinearLayout layout = new LinearLayout(context);


            // This one parameter object is shared by the button layout, the inner layout, the text
            // view and the outer layout.
            RelativeLayout.LayoutParams matchParentParams = new RelativeLayout.LayoutParams
                (ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);

            RelativeLayout.LayoutParams frameLayoutParams = new RelativeLayout.LayoutParams
                (ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);


            // A FrameLayout stacks its children: the button layout added first lies underneath,
            // and the header added after it covers it.
            FrameLayout frameLayout = new FrameLayout(context);
            frameLayout.LayoutParameters = frameLayoutParams;



            RelativeLayout buttonLayout = new RelativeLayout(context);
            buttonLayout.LayoutParameters = matchParentParams;


            Button buttonLeft = new Button(context);

            buttonLeft.SetTextColor(cellItem.LeftButtonTextColor.ToAndroid());
            buttonLeft.SetBackgroundColor(cellItem.LeftButtonBackgroundColor.ToAndroid());

            buttonLeft.Text = cellItem.LeftButtonText;
            // With no rule, RelativeLayout places the left button at the left edge.
            buttonLeft.LayoutParameters = new RelativeLayout.LayoutParams(cellItem.ButtonWidth, ViewGroup.LayoutParams.MatchParent);


            buttonLeft.Click += (s, a) =>
            {
                cellItem.LeftButtonClicked(this);
            };


            RelativeLayout.LayoutParams rightButtonParams = new RelativeLayout.LayoutParams
                (cellItem.ButtonWidth, ViewGroup.LayoutParams.MatchParent);

            // Pins the right button to the right edge of the button layout.
            rightButtonParams.AddRule(LayoutRules.AlignParentRight);


            Button buttonRight = new Button(context);

            buttonRight.SetTextColor(cellItem.RightButtonTextColor.ToAndroid());
            buttonRight.SetBackgroundColor(cellItem.RightButtonBackgroundColor.ToAndroid());

            buttonRight.LayoutParameters = rightButtonParams;

            buttonRight.Text = cellItem.RightButtonText;
            buttonRight.Click += (s, a) =>
            {
                cellItem.RightButtonClicked(this);
            };
            buttonLayout.AddView(buttonLeft);
            buttonLayout.AddView(buttonRight);


            LinearLayout inner = new LinearLayout(context);
            inner.LayoutParameters = matchParentParams;

            TextView txtview = new TextView(context);
            txtview.Text = cellItem.HeaderText;
            // The opaque white background hides the buttons until the header slides aside.
            txtview.SetBackgroundColor(Android.Graphics.Color.White);
            txtview.LayoutParameters = matchParentParams;
            txtview.Gravity = GravityFlags.CenterVertical;
            txtview.SetPadding(10, 10, 10, 10);
            inner.AddView(txtview);
            frameLayout.AddView(buttonLayout);
            frameLayout.AddView(inner);
            layout.AddView(frameLayout);
            layout.LayoutParameters = matchParentParams;
            view = layout;

            // Only the header listens for touches, so the swipe starts from the header and not
            // from the buttons.
            inner.Touch += MainViewOnTouch;

            return view;

        }

        private void MainViewOnTouch(object s, View.TouchEventArgs e)
        {

            var mainView = s as View;

            // Masking removes the pointer-index bits, so multi-touch events match the plain Down,
            // Move and Up cases.
            var maskedAction = e.Event.Action & MotionEventActions.Mask;

            switch (maskedAction)
            {
                case MotionEventActions.Down:
                    {

                        _viewX = e.Event.GetX();
                        longclickpresstime = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
                    }
                    break;
                case MotionEventActions.Move:
                    {


                        // Raw screen x minus the Down offset inside the header. With the list at
                        // the screen's left edge and the header closed, Down at 100 and a move to
                        // 160 give 60.
                        movedPoint = (int)(e.Event.RawX - _viewX);

                        // Clamped to the range plus or minus (Width − ButtonWidth): a width of
                        // 1000 with ButtonWidth 200 allows −800 to 800.
                        if (movedPoint > mainView.Width - cellItem.ButtonWidth)
                        {
                            movedPoint = mainView.Width - cellItem.ButtonWidth;
                        }
                        else if (movedPoint < -(mainView.Width - cellItem.ButtonWidth))
                        {
                            movedPoint = -(mainView.Width - cellItem.ButtonWidth);
                        }

                        var right = movedPoint + mainView.Width;

                        // Moves the header directly by setting its bounds, without requesting a
                        // new layout pass.
                        mainView.Layout(movedPoint, mainView.Top, right, mainView.Bottom);

                    }
                    break;
                case MotionEventActions.Up:
                case MotionEventActions.Cancel:
                    {


                        // A release at the same x as the press counts as no movement.
                        if (e.Event.RawX == _viewX)
                        {
                            movedPoint = 0;
                        }

                        // Already open on the left: releasing at or under ButtonWidth closes it,
                        // anything more snaps back to ButtonWidth. With ButtonWidth 200, releasing
                        // at 150 closes the header and releasing at 250 returns it to 200.
                        if (isOpenLeft == true)
                        {
                            if (movedPoint <= cellItem.ButtonWidth)
                            {
                                movedPoint = 0;
                                isOpenLeft = false;

                                var right = movedPoint + mainView.Width;

                                mainView.Layout(movedPoint, mainView.Top, right, mainView.Bottom);
                            }
                            else
                            {
                                movedPoint = cellItem.ButtonWidth;
                                isOpenLeft = true;

                                var right = movedPoint + mainView.Width;

                                mainView.Layout(movedPoint, mainView.Top, right, mainView.Bottom);

                            }
                        }
                        else if (isOpenRight == true)
                        {
                            // Mirror of the left case: releasing at or right of −ButtonWidth
                            // closes the header, anything further left snaps back to −ButtonWidth.
                            if (movedPoint >= -cellItem.ButtonWidth)
                            {
                                movedPoint = 0;
                                isOpenRight = false;

                                var right = movedPoint + mainView.Width;

                                mainView.Layout(movedPoint, mainView.Top, right, mainView.Bottom);
                            }
                            else
                            {

                                movedPoint = -cellItem.ButtonWidth;
                                isOpenRight = true;

                                var right = movedPoint + mainView.Width;

                                mainView.Layout(movedPoint, mainView.Top, right, mainView.Bottom);
                            }
                        }
                        else
                        {
                            long now = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;

                            // A long press needs no movement and a hold at least as long as the
                            // system long-press timeout in milliseconds; the header is not moved.
                            if (movedPoint == 0 && (now - longclickpresstime) >= ViewConfiguration.LongPressTimeout)
                            {
                                cellItem.LongPressClicked(mainView);
                                return;
                            }
                            else if (movedPoint > 0)
                            {
                                movedPoint = cellItem.ButtonWidth;
                                isOpenLeft = true;
                                var right = movedPoint + mainView.Width;

                                mainView.Layout(movedPoint, mainView.Top, right, mainView.Bottom);
                            }
                            else if (movedPoint < 0)
                            {
                                movedPoint = -cellItem.ButtonWidth;
                                isOpenRight = true;
                                var right = movedPoint + mainView.Width;

                                mainView.Layout(movedPoint, mainView.Top, right, mainView.Bottom);

                            }
                        }
                    }
                    break;
            }
        }


    }
}
