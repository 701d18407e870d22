using CalreMex.EvneRo.Common.Interfaces;

namespace CalreMex.EvneRo.Services.Application
{
    /// <summary>
    /// Registered by the platform locator and created once at start-up after the settings are
    /// loaded; nothing calls it. The app's files are left to the platform's own backup rules.
    /// </summary>
    public class DataBackupService : IDataBackupService
    {
    }
}
