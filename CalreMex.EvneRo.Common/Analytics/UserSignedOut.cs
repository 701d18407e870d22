/*
 * Security event named User Signed Out, with no extra properties.
 */
namespace CalreMex.EvneRo.Common.Analytics
{
    public class UserSignedOut : SecurityAnalyticEvent
    {
        public UserSignedOut() : base(UserSignedOutEventName)
        {
        }
    }
}
