namespace CalreMex.EvneRo.Common.Analytics
{
    public class OnlineUserSignedIn : SecurityAnalyticEvent
    {
        public OnlineUserSignedIn() : base(ExternalUserSignedInEventName)
        {
            AddProperty(AuthTypePropertyName, OnlineAuthenticationMode);
        }
    }
}
