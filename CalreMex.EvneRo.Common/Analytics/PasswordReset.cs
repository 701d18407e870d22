/*
 * Security event named Password Reset, with no extra properties.
 */
namespace CalreMex.EvneRo.Common.Analytics
{
    public class PasswordReset : SecurityAnalyticEvent
    {
        public PasswordReset() : base(PasswordResetEventName)
        {
        }
    }
}
