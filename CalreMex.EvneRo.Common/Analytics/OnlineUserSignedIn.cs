/*
 * Security event for a successful sign-in, with Authentication Type set to Online.
 */
namespace CalreMex.EvneRo.Common.Analytics
{
    public class OnlineUserSignedIn : SecurityAnalyticEvent
    {
        public OnlineUserSignedIn() : base(UserSignedInEventName)
        {
            AddProperty(AuthTypePropertyName, OnlineAuthenticationMode);
        }
    }
}
