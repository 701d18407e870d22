/*
 * Raises BackButtonPressed and lets callers handle a back press, which returns a bool.
 */
using System;

namespace CalreMex.EvneRo.Common.Interfaces
{
    public interface IPlatformNavigationService
    {
        event EventHandler<NavigationServiceBackButtonPressedEventArgs> BackButtonPressed;

        bool HandleBackButtonPressed();
    }
}
