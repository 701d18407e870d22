/*
 * Interaction event named Open Support Page, with no extra properties.
 */
namespace CalreMex.EvneRo.Common.Analytics
{
    public class OpenSupportPage : InteractionAnalyticEvent
    {
        public OpenSupportPage() : base(OpenSupportPageEventName)
        {
        }
    }
}
