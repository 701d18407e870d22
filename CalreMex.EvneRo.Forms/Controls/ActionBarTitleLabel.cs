/*
 * Defines a label whose constructor makes the text bold on iOS and sets font size 20 on Android.
 */
using Xamarin.Forms;

namespace CalreMex.EvneRo.Forms.Controls
{
    public class ActionBarTitleLabel : Label
    {
        public ActionBarTitleLabel()
        {
            // Other platforms keep the Label's default font.
            if (Device.RuntimePlatform == Device.iOS)
            {
                FontAttributes = FontAttributes.Bold;
            }
            else if (Device.RuntimePlatform == Device.Android)
            {
                FontSize = 20;
            }
        }
    }
}
