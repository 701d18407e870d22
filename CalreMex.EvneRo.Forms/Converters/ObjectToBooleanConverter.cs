using System;
using System.Globalization;
using Xamarin.Forms;

namespace CalreMex.EvneRo.Forms.Converters
{
    /// <summary>
    /// True when a value is set (e.g. a command is bound).
    /// </summary>
    public class ObjectToBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value != null;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
