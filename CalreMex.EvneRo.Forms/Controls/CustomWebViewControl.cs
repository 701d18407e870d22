/*
 * A WebView subclass with an empty constructor and no behavior of its own.
 */
using Xamarin.Forms;

namespace CalreMex.EvneRo.Forms.Controls
{
    public class CustomWebViewControl : WebView
    {
        public CustomWebViewControl()
        {
        }
    }
}
