using Xamarin.Forms;

namespace CalreMex.EvneRo.Forms.Controls
{
    /// <summary>
    /// Secondary line of a list row; the Android renderer adjusts its line spacing.
    /// </summary>
    public class ListDescriptionFieldLabel : Label
    {
        public ListDescriptionFieldLabel()
        {
            TextColor = (Color)Application.Current.Resources["BodyTextColor"];
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    FontSize = 14;
                    break;
                case Device.iOS:
                    FontSize = 13;
                    break;
            }
        }
    }
}
