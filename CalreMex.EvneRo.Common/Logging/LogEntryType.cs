/*
 * Severity levels matching the three log methods of ILoggingService.
 */
namespace CalreMex.EvneRo.Common.Logging
{
    public enum LogEntryType
    {
        Information,
        Warning,
        Error
    }
}
