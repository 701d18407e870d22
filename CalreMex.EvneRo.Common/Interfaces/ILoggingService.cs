/*
 * Logs messages at three severities and raises EntryLogged so listeners can observe logged
 * entries.
 */
using CalreMex.EvneRo.Common.Logging;
using System;

namespace CalreMex.EvneRo.Common.Interfaces
{
    public interface ILoggingService
    {
        event EventHandler<LoggingServiceEntryLoggedEventArgs> EntryLogged;

        void LogInformation(string message);

        void LogWarning(string message);

        void LogError(string message);
    }
}
