using System;
using Xamarin.Forms;

namespace Cylavia.CC.EMF.Framework.CustomControls
{
    /// <summary>
    /// A time picker that may hold no time (NullableTime empty shows an empty box) and shows its
    /// time in 24-hour or 12-hour form.
    /// </summary>
    public class EMFTimePicker : TimePicker
    {
        public static readonly BindableProperty NullableTimeProperty =
            BindableProperty.Create(nameof(NullableTime), typeof(TimeSpan?), typeof(EMFTimePicker), null);

        public static readonly BindableProperty Is24HourProperty =
            BindableProperty.Create(nameof(Is24Hour), typeof(bool), typeof(EMFTimePicker), false);

        public TimeSpan? NullableTime
        {
            get { return (TimeSpan?)GetValue(NullableTimeProperty); }
            set { SetValue(NullableTimeProperty, value); }
        }

        public bool Is24Hour
        {
            get { return (bool)GetValue(Is24HourProperty); }
            set { SetValue(Is24HourProperty, value); }
        }
    }
}
