/*
 * Interaction event named Open Mobile Site, with no extra properties.
 */
namespace CalreMex.EvneRo.Common.Analytics
{
    public class OpenMobileSite : InteractionAnalyticEvent
    {
        public OpenMobileSite() : base(OpenMobileSiteEventName)
        {
        }
    }
}
