/*
 * Security event for a successful sign-in, with Authentication Type set to Offline.
 */
namespace CalreMex.EvneRo.Common.Analytics
{
    public class OfflineUserSignedIn : SecurityAnalyticEvent
    {
        public OfflineUserSignedIn() : base(UserSignedInEventName)
        {
            AddProperty(AuthTypePropertyName, OfflineAuthenticationMode);
        }
    }
}
