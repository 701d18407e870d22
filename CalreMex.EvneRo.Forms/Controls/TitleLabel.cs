using Xamarin.Forms;

namespace CalreMex.EvneRo.Forms.Controls
{
    public class TitleLabel : Label
    {
        public TitleLabel()
        {
            // Colour comes from the page (callers set TextColor); only the size differs.
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    FontSize = 16;
                    break;
                case Device.iOS:
                    FontSize = 17;
                    break;
                case Device.UWP:
                    FontSize = 20;
                    break;
            }
        }
    }
}
