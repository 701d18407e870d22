using Android.Content;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(CalreMex.EvneRo.Forms.Controls.ListDescriptionFieldLabel), typeof(CalreMex.EvneRo.Forms.Android.Renderers.ListDescriptionFieldLabelRenderer))]

namespace CalreMex.EvneRo.Forms.Android.Renderers
{
    /// <inheritdoc />
    public class ListDescriptionFieldLabelRenderer : LabelRenderer
    {
        /// <inheritdoc />
        public ListDescriptionFieldLabelRenderer(Context context) : base(context)
        {
        }
        
        /// <inheritdoc />
        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            // Utilize Android to set native line spacing based on design rec of 24 point height of text.
            base.OnElementChanged(e);
            // Adds a fixed 10 pixels between lines and keeps the 1x multiplier. A null control is
            // skipped.
            Control?.SetLineSpacing(10f, 1f);
        }
    }
}
