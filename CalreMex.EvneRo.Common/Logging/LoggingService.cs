/*
 * Turns each information, warning or error call into an EntryLogged event stamped with local time;
 * nothing is stored, so only handlers subscribed at call time see an entry.
 */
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

        public void LogInformation(string message) => OnEntryLogged(LogEntryType.Information, message);

        public void LogWarning(string message) => OnEntryLogged(LogEntryType.Warning, message);

        public void LogError(string message) => OnEntryLogged(LogEntryType.Error, message);

        public event EventHandler<LoggingServiceEntryLoggedEventArgs> EntryLogged;
        #endregion

        #region Private Methods

        private void OnEntryLogged(LogEntryType type, string message)
        {
            // With no subscribers this does nothing; handlers run synchronously on the caller's
            // thread, so their exceptions reach the logging caller.
            EntryLogged?.Invoke(this, new LoggingServiceEntryLoggedEventArgs(DateTime.Now, type, message));
        }
        #endregion
    }
}
