using Android.App;
using CalreMex.EvneRo.Common.Interfaces;
using Xamarin.Forms.Platform.Android;
using Color = Xamarin.Forms.Color;

namespace CalreMex.EvneRo.Forms.Android.Services
{
    /// <summary>
    /// Provides a platform branding service.
    /// </summary>
    /// <seealso cref="IPlatformBrandingService" />
    public class PlatformBrandingService : IPlatformBrandingService
    {
        /// <summary>
        /// Applies the branding color to the status bar of the activity.
        /// </summary>
        /// <param name="color">The color, as a hex string.</param>
        public void ApplyBrandingColor(string color)
        {
            var activity = MainActivity.ActivityContext as Activity;

            activity?.Window.SetStatusBarColor(Color.FromHex(color).ToAndroid());
        }
    }
}
