/*
 * Records a connection to the API, with API Protocol set to XML.
 */
namespace CalreMex.EvneRo.Common.Analytics
{
    public class ConnectedToXmlApi : IntegrationAnalyticEvent
    {
        public ConnectedToXmlApi() : base(ConnectedToApiEventName)
        {
            AddProperty(ApiProtocolPropertyName, XmlProtocolName);
        }
    }
}
