/*
 * Base class for events in the Integration category. It supplies the shared Connected to API event
 * name and the API Protocol property with its XML and JSON values.
 */
namespace CalreMex.EvneRo.Common.Analytics
{
    public abstract class IntegrationAnalyticEvent : AnalyticEvent
    {
        protected const string ConnectedToApiEventName = "Connected to API";

        protected const string ApiProtocolPropertyName = "API Protocol";

        protected const string XmlProtocolName = "XML";
        protected const string JsonProtocolName = "JSON";

        private const string CategoryName = "Integration";

        protected IntegrationAnalyticEvent(string name) : base(CategoryName, name)
        {
        }
    }
}
