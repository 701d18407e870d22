/*
 * Saved state for the sign-in screen, holding only the typed username.
 */
using CalreMex.EvneRo.Common;

namespace CalreMex.EvneRo.ViewModels
{
    public class SignInViewState : ViewState
    {
        public string Username { get; set; }
    }
}
