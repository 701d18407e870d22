/*
 * Formats a color as a six-digit RGB hex string, dropping alpha.
 */
using Xamarin.Forms;

namespace CalreMex.EvneRo.Forms.Extensions
{
    public static class ColorExtensions
    {
        public static string ToHexColor(this Color color)
        {
            // Channels range from 0 to 1, and the cast truncates, so 0.5 gives 127.5, then 127,
            // written as 7F.
            var red = (byte)(color.R * 255);
            var green = (byte)(color.G * 255);
            var blue = (byte)(color.B * 255);
            return $"#{red:X2}{green:X2}{blue:X2}";
        }
    }
}
