using CalreMex.EvneRo.Common.Interfaces;
using System;

namespace CalreMex.EvneRo.Common.Logging
{
    /// <summary>
    /// Provides global access to the current Logging service instance.
    /// </summary>
    public class Logger
    {
        /// <summary>
        /// Provides a version of the Logging service that is stored in memory.
        /// </summary>
        private static readonly Lazy<ILoggingService> LoggingService = new Lazy<ILoggingService>(() => new LoggingService(), true);

        /// <summary>
        /// Gets the current Logging service.
        /// </summary>
        public static ILoggingService Current => LoggingService.Value;
    }
}
