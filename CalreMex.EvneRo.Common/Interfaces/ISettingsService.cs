/*
 * Exposes the app configuration, the observable managed config and the app settings. It
 * initializes asynchronously, saves or resets settings with bool results, and raises
 * AppSettingsReset.
 */
using System;
using System.Threading.Tasks;

namespace CalreMex.EvneRo.Common.Interfaces
{
    public interface ISettingsService
    {
        event EventHandler<SettingsServiceAppSettingsResetEventArgs> AppSettingsReset;

        IAppConfiguration AppConfiguration { get; }
        IObservableManagedAppConfig ManagedAppConfig { get; }
        IAppSettings AppSettings { get; }

        Task InitializeAsync();

        Task<bool> SaveAppSettingsAsync();

        Task<bool> ResetAppSettingsAsync();
    }
}
