/*
 * Configuration event for the username; Value reads Specified plus whether editing is enabled or
 * disabled.
 */
namespace CalreMex.EvneRo.Common.Analytics
{
    public class MdmUsername : ConfigurationAnalyticEvent
    {
        public MdmUsername(bool isEditingEnabled) : base(MdmUsernameEventName)
        {
            string value = isEditingEnabled ? ValueSpecifiedEditingEnabled : ValueSpecifiedEditingDisabled;
            AddProperty(ValuePropertyName, value);
        }
    }
}
