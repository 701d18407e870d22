/*
 * Turns an IconType into a file ImageSource through its GetIconUrl extension. Any other value, or
 * an icon without a URL, converts to null, and converting back throws.
 */
using System;
using System.Globalization;
using CalreMex.EvneRo.Common.Entities;
using CalreMex.EvneRo.Forms.Extensions;
using Xamarin.Forms;

namespace CalreMex.EvneRo.Forms.Converters
{
    /// <summary>
    /// The bundled image of an icon type; None gives no image.
    /// </summary>
    public class IconTypeToUrlConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var url = value is IconType iconType ? iconType.GetIconUrl() : null;
            // A null URL returns null instead of an image source, so the bound image shows
            // nothing.
            return url == null ? null : ImageSource.FromFile(url);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
