/*
 * Turns a bound string into a visibility flag for one-way bindings; converting back throws.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace CalreMex.EvneRo.Forms.Converters
{
    /// <summary>
    /// True when the string has visible text.
    /// </summary>
    public class StringToBooleanConverter : IValueConverter
    {
        /// <summary>
        /// A value that is not a string becomes null under the as cast and gives false, as empty
        /// and whitespace-only text do.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => !string.IsNullOrWhiteSpace(value as string);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
