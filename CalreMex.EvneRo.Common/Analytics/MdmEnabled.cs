/*
 * Configuration event named MDM Enabled, carrying only its category.
 */
namespace CalreMex.EvneRo.Common.Analytics
{
    public class MdmEnabled : ConfigurationAnalyticEvent
    {
        public MdmEnabled() : base(MdmEnabledEventName)
        {
        }
    }
}
