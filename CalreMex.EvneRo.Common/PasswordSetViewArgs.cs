namespace CalreMex.EvneRo.Common
{
    /// <summary>
    /// Provides access to arguments in order to navigate to the PasswordSet view.
    /// </summary>
    public class PasswordSetViewArgs : ViewArgs
    {
        /// <summary>
        /// Identifies the old password.
        /// </summary>
        public string OldPassword { get; set; }
    }
}
