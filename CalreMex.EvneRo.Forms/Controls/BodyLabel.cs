/*
 * A label that sets a font size for each platform when it is built, and on iOS also a body text
 * color from the application resources.
 */
using Xamarin.Forms;

namespace CalreMex.EvneRo.Forms.Controls
{
    public class BodyLabel : Label
    {
        public BodyLabel()
        {
            // Other platforms keep the default Label values.
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    FontSize = 14;
                    break;

                case Device.iOS:
                    // Construction on iOS needs Application.Current and a BodyTextColor entry that
                    // holds a Color.
                    TextColor = (Color) Application.Current.Resources["BodyTextColor"];
                    FontSize = 13;
                    break;

                case Device.UWP:
                    FontSize = 20;
                    break;
            }
        }
    }
}
