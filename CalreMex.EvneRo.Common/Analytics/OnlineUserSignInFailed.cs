/*
 * Security event for a failed online sign-in; the error message is kept only when it is not blank.
 */
namespace CalreMex.EvneRo.Common.Analytics
{
    public class OnlineUserSignInFailed : SecurityAnalyticEvent
    {
        public OnlineUserSignInFailed(string message) : base(UserSignInFailedEventName)
        {
            AddProperty(AuthTypePropertyName, OnlineAuthenticationMode);
            AddProperty(ErrorPropertyName, message);
        }
    }
}
