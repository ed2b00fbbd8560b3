/*
 * Replaces the Forms time picker with a read-only EditText that opens a TimePickerDialog when
 * tapped or focused. A chosen time passes through OnTimeSet, which writes Time on the element and
 * shows the time as "hh:mm" in 24-hour mode or "hh:mm tt" in 12-hour mode. Setting NullableTime
 * either fills the text or clears it. Changing Is24Hour parses the text shown and reformats it in
 * the new mode.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Cylavia.CC.EMF.Framework.CustomControls;
using Cylavia.CC.EMF.Framework.CustomControls.Droid.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(EMFTimePicker), typeof(EMFTimePickerRenderer))]
namespace Cylavia.CC.EMF.Framework.CustomControls.Droid.Renderers
{
    public class EMFTimePickerRenderer : ViewRenderer<Xamarin.Forms.TimePicker, EditText>, TimePickerDialog.IOnTimeSetListener
    {
        private TimePickerDialog dialog;
        private EMFTimePicker customTimePicker;

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.TimePicker> e)
        {
            base.OnElementChanged(e);

            customTimePicker = e.NewElement as EMFTimePicker;
            if (customTimePicker == null)
                return;

            // The native control is created only for an EMFTimePicker element.
            SetNativeControl(new EditText(Xamarin.Forms.Forms.Context));
            Control.Click += Control_Click;
            if (!customTimePicker.NullableTime.HasValue)
            {
                Control.Text = string.Empty;
            }
            else
            {
                // OnTimeSet does not read its view argument, so null is passed when it is called
                // directly.
                OnTimeSet(null, customTimePicker.NullableTime.Value.Hours,
                    customTimePicker.NullableTime.Value.Minutes);
            }

            // Without a key listener the field cannot be typed into, so values come only from the
            // dialog or from NullableTime.
            Control.KeyListener = null;

            // Gaining focus also opens the dialog, as a tap does.
            Control.FocusChange += Control_FocusChange;
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (Element is EMFTimePicker)
            {
                switch (e.PropertyName)
                {
                    case "Is24Hour":
                        {
                            try
                            {
                                // An empty field has nothing to convert.
                                if (Control.Text != string.Empty)
                                {
                                    // The parse format is the mode just left, because the text
                                    // still has its old form. Switching to 12-hour parses "14:30"
                                    // with HH:mm and shows "02:30 PM", using the current culture's
                                    // designator.
                                    string format = customTimePicker.Is24Hour == false ? @"HH\:mm" : @"hh\:mm tt";
                                    TimeSpan timespan = DateTime.ParseExact(Control.Text, format,
                                      CultureInfo.CurrentCulture).TimeOfDay;
                                    DateTime datetime = new DateTime(DateTime.Now.Year,
                                        DateTime.Now.Month, DateTime.Now.Day, timespan.Hours, timespan.Minutes, 0);

                                    // Today's date only hosts the time so it can be formatted as a
                                    // DateTime.
                                    Control.Text = datetime.ToString(customTimePicker.Is24Hour ? @"HH\:mm" : @"hh\:mm tt");
                                }
                                return;
                            }
                            catch (Exception)
                            {
                                // Any parse or format failure is replaced by this single
                                // exception, and its cause is dropped.
                                throw new Exception("Error converting time format!");
                            }
                        }
                    case "NullableTime":
                    {
                        // A new time is shown and written to Time as a dialog choice would be. An
                        // empty NullableTime only clears the text box and leaves Time as it was.
                        if (customTimePicker.NullableTime.HasValue)
                        {
                            OnTimeSet(null, customTimePicker.NullableTime.Value.Hours,
                                customTimePicker.NullableTime.Value.Minutes);
                        }
                        else
                        {
                            Control.Text = string.Empty;
                        }
                    }
                        break;
                } 
            }
        }

        private void Control_FocusChange(object sender, Android.Views.View.FocusChangeEventArgs e)
        {
            if (e.HasFocus)
            {
                ShowTimePicker();
            }
        }

        private void Control_Click(object sender, EventArgs e)
        {
            ShowTimePicker();
        }

        private void ShowTimePicker()
        {
            // The dialog opens at the current clock time, not at the value already shown.
            dialog = new TimePickerDialog(Xamarin.Forms.Forms.Context, this,
                DateTime.Now.Hour, DateTime.Now.Minute, customTimePicker.Is24Hour);
            dialog.Show();
        }

        /// <summary>
        /// Callback from the dialog, and also used directly for NullableTime; writes the element's
        /// Time before the text.
        /// </summary>
        public void OnTimeSet(Android.Widget.TimePicker view, int hourOfDay, int minute)
        {
            if (customTimePicker.Is24Hour)
            {
                TimeSpan time = new TimeSpan(hourOfDay, minute, 0);

                Element.SetValue(Xamarin.Forms.TimePicker.TimeProperty, time);
                // For a TimeSpan, hh is the hours component from 0 to 23, so 14 and 5 give
                // "14:05".
                Control.Text = time.ToString(@"hh\:mm");
            }
            else
            {
                var currentTime = DateTime.Now;
                // Today's date hosts the time so that the 12-hour DateTime format can be used.
                DateTime dateTime = new DateTime(currentTime.Year, currentTime.Month, currentTime.Day, hourOfDay, minute, 0);

                Element.SetValue(Xamarin.Forms.TimePicker.TimeProperty, dateTime.TimeOfDay);
                // For a DateTime, hh is 12-hour and tt is the culture's AM/PM designator, so 14:05
                // gives "02:05 PM".
                Control.Text = dateTime.ToString(@"hh\:mm tt");
            }
        }
    }
}
