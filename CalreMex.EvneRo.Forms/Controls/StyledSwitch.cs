/*
 * A Switch whose on color is read from the app's BrandingColor resource when constructed.
 */
using Xamarin.Forms;

namespace CalreMex.EvneRo.Forms.Controls
{
    public class StyledSwitch : Switch
    {
        public StyledSwitch()
        {
            OnColor = (Color)Application.Current.Resources["BrandingColor"];
        }
    }
}
