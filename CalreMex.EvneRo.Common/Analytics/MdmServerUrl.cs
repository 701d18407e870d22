/*
 * Configuration event for the server URL; Value reads Specified plus whether editing is enabled or
 * disabled.
 */
namespace CalreMex.EvneRo.Common.Analytics
{
    public class MdmServerUrl : ConfigurationAnalyticEvent
    {
        public MdmServerUrl(bool isEditingEnabled) : base(MdmServerUrlEventName)
        {
            string value = isEditingEnabled ? ValueSpecifiedEditingEnabled : ValueSpecifiedEditingDisabled;
            AddProperty(ValuePropertyName, value);
        }
    }
}
