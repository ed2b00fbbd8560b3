using System;
using System.Globalization;
using Xamarin.Forms;

namespace BrileBex.Converters
{
    public class DateTimeConverter : IValueConverter
    {
        /// <summary>
        /// Null passes through unchanged and unparseable text returns null. The format uses HH, a
        /// 24-hour clock, so 14:05 shows as 14:05 and 02:05 as 02:05.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string dateString = null;
            if (value == null)
                return value;
            DateTime currentDate;
            if (DateTime.TryParse(value.ToString(), out currentDate))
            {
                dateString = currentDate.ToString("dd-MMM-yyyy HH:mm");
            }
            return dateString;

        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
