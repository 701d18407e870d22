using Android.Content;
using CalreMex.EvneRo.Forms.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(CalreMex.EvneRo.Forms.Controls.BottomAlignedListView), typeof(CalreMex.EvneRo.Forms.Android.Renderers.BottomAlignedListViewRenderer))]

namespace CalreMex.EvneRo.Forms.Android.Renderers
{
    /// <summary>
    /// Provides a list view renderer that aligns the contents at the bottom of a list view.
    /// </summary>
    /// <seealso cref="Xamarin.Forms.Platform.Android.ListViewRenderer" />
    public class BottomAlignedListViewRenderer : ListViewRenderer
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BottomAlignedListViewRenderer" /> class.
        /// </summary>
        /// <param name="context">The context.</param>
        public BottomAlignedListViewRenderer(Context context)
            : base(context)
        {
        }

        /// <summary>
        /// Called when the element is changed.
        /// </summary>
        /// <param name="e">The event arguments.</param>
        protected override void OnElementChanged(ElementChangedEventArgs<ListView> e)
        {
            base.OnElementChanged(e);

            if (this.Control == null)
            {
                return;
            }

            // Items are stacked from the bottom, so a short list sits against the bottom edge.
            this.Control.StackFromBottom = true;
        }
    }
}
