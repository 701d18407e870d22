/*
 * Derives from the Xamarin.Forms ListView, adding no behavior of its own.
 */
namespace CalreMex.EvneRo.Forms.Controls
{
    public class StaticListView : Xamarin.Forms.ListView
    {
        public StaticListView()
        {
        }
    }
}
