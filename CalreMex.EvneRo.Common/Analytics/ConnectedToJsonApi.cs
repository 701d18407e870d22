/*
 * Records a connection to the API, with API Protocol set to JSON.
 */
namespace CalreMex.EvneRo.Common.Analytics
{
    public class ConnectedToJsonApi : IntegrationAnalyticEvent
    {
        public ConnectedToJsonApi() : base(ConnectedToApiEventName)
        {
            AddProperty(ApiProtocolPropertyName, JsonProtocolName);
        }
    }
}
