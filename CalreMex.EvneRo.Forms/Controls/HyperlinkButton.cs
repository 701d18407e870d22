using Xamarin.Forms;

namespace CalreMex.EvneRo.Forms.Controls
{
    /// <summary>
    /// A flat button drawn as a link in the branding colour.
    /// </summary>
    public class HyperlinkButton : Button
    {
        public HyperlinkButton()
        {
            BackgroundColor = Color.Transparent;
            BorderWidth = 0;
            TextColor = (Color)Application.Current.Resources["BrandingColor"];
            if (Device.RuntimePlatform == Device.Android)
            {
                FontSize = 14;
            }
        }
    }
}
