/*
 * A label that sets a per-platform font size when constructed, and on Android also takes its text
 * color from the application's shared resources.
 */
using static Xamarin.Forms.Application;

namespace CalreMex.EvneRo.Forms.Controls
{
    public class TextFieldLabel : Xamarin.Forms.Label
    {
        public TextFieldLabel()
        {
            //  Font - Size
            switch (Xamarin.Forms.Device.RuntimePlatform)
            {
                case Xamarin.Forms.Device.Android:
                    // Needs Application.Current to exist and to hold a Color under this key, or
                    // construction fails.
                    this.TextColor = (Xamarin.Forms.Color)Xamarin.Forms.Application.Current.Resources["PageTextColor"];
                    this.FontSize = 20;
                    break;
                case Xamarin.Forms.Device.iOS:
                    this.FontSize = 15;
                    break;
            }
        }
    }
}
