/*
 * Provides the current managed configuration and raises ConfigChanged to signal a change.
 */
using System;

namespace CalreMex.EvneRo.Common.Interfaces
{
    public interface IManagedAppConfigService
    {
        event EventHandler<ManagedAppConfigServiceConfigChangedEventArgs> ConfigChanged;

        IManagedAppConfig Configuration { get; }
    }
}
