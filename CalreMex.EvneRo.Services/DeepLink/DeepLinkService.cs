/*
 * Stores one settable flag, IsScheduledToOpenNotifications, with no logic around reading or
 * setting it.
 */
#region using Directives

using CalreMex.EvneRo.Common.Analytics;
using CalreMex.EvneRo.Common.Interfaces;

#endregion

namespace CalreMex.EvneRo.Services.DeepLink
{
    public class DeepLinkService : IDeepLinkService
    {
        public bool IsScheduledToOpenNotifications { get; set; }
    }
}
