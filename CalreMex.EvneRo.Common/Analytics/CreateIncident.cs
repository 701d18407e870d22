/*
 * Interaction event named Create Incident, with no properties besides its category.
 */
namespace CalreMex.EvneRo.Common.Analytics
{
    public class CreateIncident : InteractionAnalyticEvent
    {
        public CreateIncident() : base(CreateIncidentEventName)
        {
        }
    }
}
