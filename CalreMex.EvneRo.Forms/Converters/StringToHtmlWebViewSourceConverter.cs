/*
 * Wraps a bound HTML string in a web view source so a WebView can show it, and unwraps it again.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace CalreMex.EvneRo.Forms.Converters
{
    public class StringToHtmlWebViewSourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => new HtmlWebViewSource { Html = value as string };

        /// <summary>
        /// Any value that is not an HtmlWebViewSource gives null.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => (value as HtmlWebViewSource)?.Html;
    }
}
