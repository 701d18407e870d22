namespace CalreMex.EvneRo.Common.Analytics
{
    public class OfflineUserSignedIn : SecurityAnalyticEvent
    {
        public OfflineUserSignedIn() : base(ExternalUserSignedInEventName)
        {
            AddProperty(AuthTypePropertyName, OfflineAuthenticationMode);
        }
    }
}
