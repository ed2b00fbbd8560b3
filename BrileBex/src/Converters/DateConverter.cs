/*
 * Turns a bound value into date text for display, with a two-digit day, abbreviated month name and
 * four-digit year joined by hyphens.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BrileBex.Converters
{
    public class DateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string dateString = null;
            // Null or empty input shows UNKNOWN. Text that fails parsing skips the block below and
            // returns null.
            if (value == null || value.ToString() == "")
                return "UNKNOWN";
            DateTime currentDate;
            if (DateTime.TryParse(value.ToString(), out currentDate))
            {
                dateString = currentDate.ToString ("dd-MMM-yyyy");
            }
            return dateString;

        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
