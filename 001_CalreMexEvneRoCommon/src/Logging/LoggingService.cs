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

        public void LogInformation(string message) => OnEntryLogged(new LoggingServiceEntryLoggedEventArgs(DateTime.Now, LogEntryType.Information, message));

        public void LogWarning(string message) => OnEntryLogged(new LoggingServiceEntryLoggedEventArgs(DateTime.Now, LogEntryType.Warning, message));

        public void LogError(string message) => OnEntryLogged(new LoggingServiceEntryLoggedEventArgs(DateTime.Now, LogEntryType.Error, message));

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
