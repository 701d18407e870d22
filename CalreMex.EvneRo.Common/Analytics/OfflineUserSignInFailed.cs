/*
 * Security event for a failed offline sign-in; the error message is kept only when it is not
 * blank.
 */
namespace CalreMex.EvneRo.Common.Analytics
{
    public class OfflineUserSignInFailed : SecurityAnalyticEvent
    {
        public OfflineUserSignInFailed(string message) : base(UserSignInFailedEventName)
        {
            AddProperty(AuthTypePropertyName, OfflineAuthenticationMode);
            AddProperty(ErrorPropertyName, message);
        }
    }
}
