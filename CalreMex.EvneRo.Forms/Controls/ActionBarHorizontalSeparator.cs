/*
 * Defines a plain ContentView subclass, named as a separator, that adds no behaviour.
 */
using Xamarin.Forms;

namespace CalreMex.EvneRo.Forms.Controls
{
    public class ActionBarHorizontalSeparator : ContentView
    {
        public ActionBarHorizontalSeparator()
        {
        }
    }
}
