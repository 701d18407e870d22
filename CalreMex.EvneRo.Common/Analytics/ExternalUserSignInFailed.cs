/*
 * Security event for a failed external sign-in; the error message is stored only when it is not
 * blank.
 */
namespace CalreMex.EvneRo.Common.Analytics
{
    public class ExternalUserSignInFailed : SecurityAnalyticEvent
    {
        public ExternalUserSignInFailed(string message) : base(UserSignInFailedEventName)
        {
            AddProperty(AuthTypePropertyName, ExternalAuthenticationMode);
            AddProperty(ErrorPropertyName, message);
        }
    }
}
