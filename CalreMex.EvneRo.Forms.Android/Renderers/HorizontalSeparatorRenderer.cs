using System.ComponentModel;
using Android.Content;
using Android.Views;
using CalreMex.EvneRo.Forms.Controls;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(CalreMex.EvneRo.Forms.Controls.HorizontalSeparator), typeof(CalreMex.EvneRo.Forms.Android.Renderers.HorizontalSeparatorRenderer))]

namespace CalreMex.EvneRo.Forms.Android.Renderers
{
    /// <summary>
    /// Provides a horizontal separator control renderer.
    /// </summary>
    public class HorizontalSeparatorRenderer : ViewRenderer<HorizontalSeparator, View>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HorizontalSeparatorRenderer" /> class.
        /// </summary>
        /// <param name="context">The context.</param>
        public HorizontalSeparatorRenderer(Context context)
            : base(context)
        {
        }

        /// <summary>
        /// Called when the <see cref="ViewRenderer{TView, TNativeView}.Element" /> is changed.
        /// </summary>
        /// <param name="e">The event arguments.</param>
        protected override void OnElementChanged(ElementChangedEventArgs<HorizontalSeparator> e)
        {
            base.OnElementChanged(e);

            // The native view is created only once, and only while an element is attached. Later
            // element changes keep the existing view.
            if (this.Control != null || this.Element == null)
            {
                return;
            }

            // The height is set in density-independent units, so it must be divided by the density
            // to get one physical pixel. For example, a density of 3 gives a HeightRequest of
            // about 0.333, which is 1 pixel.
            var density = MainActivity.ActivityContext.Resources?.DisplayMetrics?.Density;

            // If the density is unavailable, GetValueOrDefault returns 0 and the result is
            // positive infinity.
            this.Element.HeightRequest = 1f / density.GetValueOrDefault();

            this.SetNativeControl(new View(this.Context));

            this.UpdateControlBackground();
        }

        /// <summary>
        /// Called when a property of the element is changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event arguments.</param>
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (this.Control == null || this.Element == null)
            {
                return;
            }

            switch (e.PropertyName)
            {
                case nameof(Xamarin.Forms.VisualElement.BackgroundColor):
                    this.UpdateControlBackground();
                    break;
            }
        }

        private void UpdateControlBackground()
        {
            if (this.Control == null || this.Element == null)
            {
                return;
            }

            this.Control.SetBackgroundColor(this.Element.BackgroundColor.ToAndroid());
        }
    }
}
