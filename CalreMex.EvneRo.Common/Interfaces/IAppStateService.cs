/*
 * Stores, checks, reads and clears state objects keyed by an instance id; InitializeAsync takes a
 * flag saying whether to restore state.
 */
using System.Threading.Tasks;

namespace CalreMex.EvneRo.Common.Interfaces
{
    public interface IAppStateService
    {
        Task InitializeAsync(bool shouldRestoreState);
        Task<bool> HasStateAsync(string instanceId);
        Task<T> GetStateAsync<T>(string instanceId) where T : class;
        Task SetStateAsync<T>(string instanceId, T state) where T : class;
        Task ClearStateAsync(string instanceId);
    }
}
