/*
 * Label whose font size, and on iOS and UWP its text color, is set per platform when constructed.
 * Other platforms keep the Label defaults.
 */
using Xamarin.Forms;

namespace CalreMex.EvneRo.Forms.Controls
{
    public class HeaderLabel : Label
    {
        public HeaderLabel()
        {
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    FontSize = 14D;
                    break;
                case Device.iOS:
                    // Requires a Color resource keyed BrandingColor in the application resources.
                    // The lookup or cast throws if it is missing or of another type.
                    TextColor = ((Color)Application.Current.Resources["BrandingColor"]);
                    FontSize = 11D;
                    break;
                case Device.UWP:
                    TextColor = ((Color)Application.Current.Resources["BrandingColor"]);
                    FontSize = 13D;
                    break;
            }
        }
    }
}
