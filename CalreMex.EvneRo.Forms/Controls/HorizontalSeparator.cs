/*
 * Adds nothing to ContentView, and its constructor is empty.
 */
using Xamarin.Forms;

namespace CalreMex.EvneRo.Forms.Controls
{
    public class HorizontalSeparator : ContentView
    {
        public HorizontalSeparator()
        {
        }
    }
}
