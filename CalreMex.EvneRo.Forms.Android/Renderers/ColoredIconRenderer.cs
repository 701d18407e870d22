using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Widget;
using CalreMex.EvneRo.Forms.Controls;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(CalreMex.EvneRo.Forms.Controls.ColoredIcon), typeof(CalreMex.EvneRo.Forms.Android.Renderers.ColoredIconRenderer))]

namespace CalreMex.EvneRo.Forms.Android.Renderers
{
    /// <summary>
    /// Provides a usable implementation of a colored icon control renderer on Android. It uses the <see cref="ImageView"/> class to provide the icon.
    /// </summary>
    public class ColoredIconRenderer : ViewRenderer<ColoredIcon, ImageView>
    {
        private bool isDisposed;

        private string source;

        private Xamarin.Forms.Color foreground;

        /// <summary>
        /// Initializes a new instance of the <see cref="ColoredIconRenderer" /> class.
        /// </summary>
        /// <param name="context">The context.</param>
        public ColoredIconRenderer(Context context)
            : base(context)
        {
        }

        /// <summary>
        /// Releases the unmanaged resources used by the renderer.
        /// </summary>
        /// <param name="disposing">
        /// <see langword="true" /> to release both managed and unmanaged resources; <see langword="false"  /> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // This guard makes repeated Dispose calls harmless. UpdateBitmap also checks the flag
            // so that no drawable is set after disposal.
            if (this.isDisposed)
            {
                return;
            }

            this.isDisposed = true;

            base.Dispose(disposing);
        }

        /// <summary>
        /// Called when the <see cref="ViewRenderer{TView, TNativeView}.Element" /> is changed.
        /// </summary>
        /// <param name="e">The event arguments.</param>
        protected override void OnElementChanged(ElementChangedEventArgs<ColoredIcon> e)
        {
            base.OnElementChanged(e);

            if (this.Control != null || this.Element == null)
            {
                return;
            }

            this.SetNativeControl(new ImageView(this.Context));
        }

        /// <summary>
        /// Called when a property of the <see cref="ColoredIcon" /> is changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event arguments.</param>
        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (this.Control == null || this.Element == null)
            {
                return;
            }

            // Every property change goes through UpdateBitmap. It redraws only when Source or
            // Foreground changes.
            this.UpdateBitmap();
        }

        private void UpdateBitmap()
        {
            if (this.isDisposed || (string.Equals(this.source, this.Element.Source) && this.foreground == this.Element.Foreground))
            {
                return;
            }

            this.foreground = this.Element.Foreground;

            // The source is recorded before the null check, so clearing Source is remembered but
            // leaves the previous image in place.
            this.source = this.Element.Source;

            if (this.source == null)
            {
                return;
            }

            var foreground = this.Element.Foreground.ToAndroid();
            // Mutate gives this view its own drawable state, so the tint does not spread to other
            // users of the same resource.
            var drawable = ResourceManager.GetDrawable(this.Context, this.source).Mutate();

            // Using the colour as both multiply and add pushes every channel of the icon toward
            // the foreground colour.
            drawable.SetColorFilter(new LightingColorFilter((int)foreground, (int)foreground));
            // Alpha is taken from the Android colour's alpha byte, 0 to 255, the range the drawable
            // takes.
            drawable.Alpha = (int)foreground.A;

            this.Control.SetImageDrawable(drawable);

            ((Xamarin.Forms.IVisualElementController)this.Element).NativeSizeChanged();
        }
    }
}
