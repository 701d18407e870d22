using System;

namespace CalreMex.EvneRo.Common.Logging
{
    /// <summary>
    /// Provides arguments for when a log entry has been sent to the logging service.
    /// </summary>
    public class LoggingServiceEntryLoggedEventArgs : EventArgs
    {
        /// <summary>
        /// Creates a new instance of the <see cref="LoggingServiceEntryLoggedEventArgs"/> type.
        /// </summary>
        /// <param name="dateTime">The date time when the event occurred.</param>
        /// <param name="logEntryType">The log entry type identifying the nature of the event.</param>
        /// <param name="message">A human readable message describing the event.</param>
        public LoggingServiceEntryLoggedEventArgs(DateTime dateTime, LogEntryType logEntryType, string message)
        {
            // The time is stored as passed, so its kind (UTC or local) depends on the caller.
            DateTime = dateTime;
            // Any value of the enum is accepted without checking.
            Type = logEntryType;
            // The message is not checked, so a null or empty message is kept as given.
            Message = message;
        }

        /// <summary>
        /// Gets the date time indicating when the log entry was created.
        /// </summary>
        public DateTime DateTime { get; }

        /// <summary>
        /// Gets the type of log entry that was created.
        /// </summary>
        public LogEntryType Type { get; }

        /// <summary>
        /// Gets the event message that was logged.
        /// </summary>
        public string Message { get; }
    }
}
