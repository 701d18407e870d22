/*
 * Security event named User Session Timed Out, with no extra properties.
 */
namespace CalreMex.EvneRo.Common.Analytics
{
    public class UserSessionTimedOut : SecurityAnalyticEvent
    {
        public UserSessionTimedOut() : base(UserSessionTimedOutEventName)
        {
        }
    }
}
