using Xamarin.Forms;

namespace CalreMex.EvneRo.Forms.Controls
{
    public class SubHeadingLabel : Label
    {
        public SubHeadingLabel()
        {
            // Only Android reads PageTextColor, so other platforms keep the default text colour;
            // unmatched platforms keep default size.
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    // Throws if the resource is missing or not a Color.
                    TextColor = (Color)Application.Current.Resources["PageTextColor"];
                    //Set estimated Android default size of style title
                    FontSize = 16;
                    break;
                case Device.iOS:
                    //Set estimated iOS default size of style DETAIL
                    FontSize = 15;
                    break;
                case Device.UWP:
                    FontSize = 22.667;
                    break;
            }
        }
    }
}
