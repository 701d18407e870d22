/*
 * A view that only holds two bindable properties, a foreground color and a source string. It
 * declares no drawing or layout logic of its own.
 */
using Xamarin.Forms;

namespace CalreMex.EvneRo.Forms.Controls
{
    public class ColoredIcon : View
    {
        /// <summary>
        /// Defaults to default(Color).
        /// </summary>
        public static readonly BindableProperty ForegroundProperty =
            BindableProperty.Create(nameof(Foreground), typeof(Color), typeof(ColoredIcon), default(Color));

        /// <summary>
        /// No default value is given, so Source reads null until it is set.
        /// </summary>
        public static readonly BindableProperty SourceProperty =
            BindableProperty.Create(nameof(Source), typeof(string), typeof(ColoredIcon));

        public Color Foreground
        {
            get => (Color) GetValue(ForegroundProperty);
            set => SetValue(ForegroundProperty, value);
        }

        public string Source
        {
            get => (string) GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }
    }
}
