namespace CalreMex.EvneRo.Common.Analytics
{
    public class ExternalUserSignedIn : SecurityAnalyticEvent
    {
        public ExternalUserSignedIn() : base(ExternalUserSignedInEventName)
        {
            AddProperty(AuthTypePropertyName, ExternalAuthenticationMode);
        }
    }
}
