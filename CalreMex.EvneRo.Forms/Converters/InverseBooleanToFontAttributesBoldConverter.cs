/*
 * Maps a message's read flag to its font weight for one-way bindings only, since converting back
 * throws.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace CalreMex.EvneRo.Forms.Converters
{
    /// <summary>
    /// False gives bold (an unread message), true plain.
    /// </summary>
    public class InverseBooleanToFontAttributesBoldConverter : IValueConverter
    {
        /// <summary>
        /// A null or non-bool value counts as false and so gives bold.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value is bool b && b ? FontAttributes.None : FontAttributes.Bold;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
