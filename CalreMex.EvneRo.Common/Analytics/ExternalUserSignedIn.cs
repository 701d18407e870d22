/*
 * Security event for a successful sign-in, with Authentication Type set to External.
 */
namespace CalreMex.EvneRo.Common.Analytics
{
    public class ExternalUserSignedIn : SecurityAnalyticEvent
    {
        public ExternalUserSignedIn() : base(UserSignedInEventName)
        {
            AddProperty(AuthTypePropertyName, ExternalAuthenticationMode);
        }
    }
}
