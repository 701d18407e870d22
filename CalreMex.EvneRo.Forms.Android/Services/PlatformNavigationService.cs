using System;
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.Common.Interfaces;

namespace CalreMex.EvneRo.Forms.Android.Services
{
    /// <summary>
    /// Provides the platform navigation service: hands the Android back button to the app.
    /// </summary>
    /// <seealso cref="IPlatformNavigationService" />
    public class PlatformNavigationService : IPlatformNavigationService
    {
        /// <summary>
        /// Occurs when the back button is pressed.
        /// </summary>
        public event EventHandler<NavigationServiceBackButtonPressedEventArgs> BackButtonPressed;

        /// <summary>
        /// Raises <see cref="BackButtonPressed"/>.
        /// </summary>
        /// <returns><see langword="true"/> if a handler handled the press; otherwise <see langword="false"/>.</returns>
        public bool HandleBackButtonPressed()
        {
            var args = new NavigationServiceBackButtonPressedEventArgs();

            this.BackButtonPressed?.Invoke(this, args);

            return args.Handled;
        }
    }
}
