using CalreMex.EvneRo.Common;

namespace CalreMex.EvneRo.ViewModels
{
    /// <summary>
    /// State of the password recovery view.
    /// </summary>
    public class PasswordRecoveryViewState : ViewState
    {
        /// <summary>
        /// The name of the user whose password is recovered.
        /// </summary>
        public string Username { get; set; }
    }
}
