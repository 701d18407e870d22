/*
 * Security event named Password Change, with no extra properties.
 */
namespace CalreMex.EvneRo.Common.Analytics
{
    public class PasswordChange : SecurityAnalyticEvent
    {
        public PasswordChange() : base(PasswordChangeEventName)
        {
        }
    }
}
