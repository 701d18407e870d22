using System;
using CalreMex.EvneRo.Common.Interfaces;

namespace CalreMex.EvneRo.Common.Logging
{
    /// <summary>
    /// An implementation of a logging service.
    /// </summary>
    public class LoggingService : ILoggingService
    {
        #region ILoggingService Implementation

        /// <summary>
        /// Information messages are discarded and raise no event.
        /// </summary>
        public void LogInformation(string message)
        {
        }

        /// <summary>
        /// Warning messages are discarded and raise no event.
        /// </summary>
        public void LogWarning(string message)
        {
        }

        /// <summary>
        /// Only errors raise EntryLogged, stamped in UTC rather than local time.
        /// </summary>
        public void LogError(string message) => OnEntryLogged(new LoggingServiceEntryLoggedEventArgs(DateTime.UtcNow, LogEntryType.Error, message));

        public event EventHandler<LoggingServiceEntryLoggedEventArgs> EntryLogged;
        #endregion

        #region Private Methods

        private void OnEntryLogged(LoggingServiceEntryLoggedEventArgs args)
        {
            // The null-conditional call means logging with no subscribers does nothing and never
            // throws.
            EntryLogged?.Invoke(this, args);
        }
        #endregion
    }
}
