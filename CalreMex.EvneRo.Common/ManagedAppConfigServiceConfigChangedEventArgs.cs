using System;

namespace CalreMex.EvneRo.Common
{
    /// <summary>
    /// Provides access to any information about the ConfigChanged event in IManagedAppConfig
    /// </summary>
    public class ManagedAppConfigServiceConfigChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Instantiates the <see cref="ManagedAppConfigServiceConfigChangedEventArgs"/>.
        /// </summary>
        /// <param name="configuration">Specifies the updated configuration.</param>
        public ManagedAppConfigServiceConfigChangedEventArgs(Interfaces.IManagedAppConfig configuration)
        {
            // Holds the reference passed in, not a copy, so later changes to that configuration
            // object are visible here; null is accepted.
            Configuration = configuration;
        }

        /// <summary>
        /// Identifies the updated configuration.
        /// </summary>
        public Interfaces.IManagedAppConfig Configuration { get; }
    }
}
