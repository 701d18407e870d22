using Xamarin.Forms;

namespace CalreMex.EvneRo.Forms.Controls
{
    public class StyledEntry : Entry
    {
        public StyledEntry()
        {
            // Platforms not matched here leave the Entry's default font size unchanged.
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    //Set estimated Android default size of style title
                    FontSize = 20;
                    break;
                case Device.iOS:
                    //Set estimated iOS default size of style DETAIL
                    FontSize = 15;
                    break;
            }
        }
    }
}
