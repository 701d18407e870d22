/*
 * Interaction event for a data refresh; a blank trigger is left out of its properties.
 */
namespace CalreMex.EvneRo.Common.Analytics
{
    public class RefreshData : InteractionAnalyticEvent
    {
        public RefreshData(string trigger) : base(RefreshDataEventName)
        {
            AddProperty(TriggerPropertyName, trigger);
        }
    }
}
