/*
 * Holds the bindable properties and the three events of a swipeable list cell; the native cell
 * does the drawing and the gesture handling. Control flows from the native cell into the three
 * public ...Clicked methods, which raise the events that pages subscribe to.
 */
using System;
using Xamarin.Forms;

namespace Cylavia.CC.EMF.Framework.CustomControls.DynamicCells
{
    /// <summary>
    /// A list cell showing HeaderText over a left and a right button (ButtonWidth pixels wide each)
    /// that a drag of the header uncovers. The buttons raise LeftButtonClick and RightButtonClick,
    /// and a long press on the header raises LongPress.
    /// </summary>
    public class SwipeCell : ViewCell
    {
        /// <summary>
        /// Defaults to empty, so it is null only if a caller sets null.
        /// </summary>
        public static readonly BindableProperty HeaderTextProperty =
            BindableProperty.Create(nameof(HeaderText), typeof(string), typeof(SwipeCell), string.Empty);

        public static readonly BindableProperty ButtonWidthProperty =
            BindableProperty.Create(nameof(ButtonWidth), typeof(int), typeof(SwipeCell), 150);

        public static readonly BindableProperty LeftButtonTextProperty =
            BindableProperty.Create(nameof(LeftButtonText), typeof(string), typeof(SwipeCell), string.Empty);

        public static readonly BindableProperty LeftButtonTextColorProperty =
            BindableProperty.Create(nameof(LeftButtonTextColor), typeof(Color), typeof(SwipeCell), Color.White);

        /// <summary>
        /// The left button defaults to white text on gray, the right one to white text on red.
        /// </summary>
        public static readonly BindableProperty LeftButtonBackgroundColorProperty =
            BindableProperty.Create(nameof(LeftButtonBackgroundColor), typeof(Color), typeof(SwipeCell), Color.Gray);

        public static readonly BindableProperty RightButtonTextProperty =
            BindableProperty.Create(nameof(RightButtonText), typeof(string), typeof(SwipeCell), string.Empty);

        public static readonly BindableProperty RightButtonTextColorProperty =
            BindableProperty.Create(nameof(RightButtonTextColor), typeof(Color), typeof(SwipeCell), Color.White);

        public static readonly BindableProperty RightButtonBackgroundColorProperty =
            BindableProperty.Create(nameof(RightButtonBackgroundColor), typeof(Color), typeof(SwipeCell), Color.Red);

        /// <summary>
        /// Handlers receive whatever sender the native side passes to LeftButtonClicked, and
        /// EventArgs.Empty carries no data.
        /// </summary>
        public event EventHandler LeftButtonClick;

        public event EventHandler RightButtonClick;

        /// <summary>
        /// Raised through LongPressClicked and, like the button events, carries no event data.
        /// </summary>
        public event EventHandler LongPress;

        /// <summary>
        /// The wrappers only forward to GetValue and SetValue. Bindings, styles and XAML set the
        /// BindableProperty directly, so they bypass any code added to these setters.
        /// </summary>
        public string HeaderText
        {
            get { return (string)GetValue(HeaderTextProperty); }
            set { SetValue(HeaderTextProperty, value); }
        }

        /// <summary>
        /// Declared as typeof(int), so SetValue rejects a value that cannot become an int.
        /// </summary>
        public int ButtonWidth
        {
            get { return (int)GetValue(ButtonWidthProperty); }
            set { SetValue(ButtonWidthProperty, value); }
        }

        public string LeftButtonText
        {
            get { return (string)GetValue(LeftButtonTextProperty); }
            set { SetValue(LeftButtonTextProperty, value); }
        }

        public Color LeftButtonTextColor
        {
            get { return (Color)GetValue(LeftButtonTextColorProperty); }
            set { SetValue(LeftButtonTextColorProperty, value); }
        }

        public Color LeftButtonBackgroundColor
        {
            get { return (Color)GetValue(LeftButtonBackgroundColorProperty); }
            set { SetValue(LeftButtonBackgroundColorProperty, value); }
        }

        public string RightButtonText
        {
            get { return (string)GetValue(RightButtonTextProperty); }
            set { SetValue(RightButtonTextProperty, value); }
        }

        public Color RightButtonTextColor
        {
            get { return (Color)GetValue(RightButtonTextColorProperty); }
            set { SetValue(RightButtonTextColorProperty, value); }
        }

        public Color RightButtonBackgroundColor
        {
            get { return (Color)GetValue(RightButtonBackgroundColorProperty); }
            set { SetValue(RightButtonBackgroundColorProperty, value); }
        }

        /// <summary>Raised by the native cell when its left button is clicked.</summary>
        public void LeftButtonClicked(object sender)
        {
            // With no subscriber the click is dropped silently. The ?. reads the delegate once, so
            // a handler removed in between cannot cause a NullReferenceException.
            LeftButtonClick?.Invoke(sender, EventArgs.Empty);
        }

        /// <summary>Raised by the native cell when its right button is clicked.</summary>
        public void RightButtonClicked(object sender)
        {
            // Raised the same null-safe way as the left button.
            RightButtonClick?.Invoke(sender, EventArgs.Empty);
        }

        /// <summary>Raised by the native cell when its header is pressed long without a drag.</summary>
        public void LongPressClicked(object sender)
        {
            // Raised the same null-safe way; the native side, not this class, decides what counts
            // as a long press.
            LongPress?.Invoke(sender, EventArgs.Empty);
        }
    }
}
