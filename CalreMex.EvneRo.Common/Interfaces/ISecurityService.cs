/*
 * Async security actions: lock or clear the user session, lock or unlock the app, and invalidate
 * authentication.
 */
using System.Threading.Tasks;

namespace CalreMex.EvneRo.Common.Interfaces
{
    public interface ISecurityService
    {
        Task LockUserSessionAsync();

        Task ClearUserSessionAsync();

        Task LockAppAsync();

        Task<bool> UnlockAppAsync();

        Task InvalidateAuthSessionAsync();
    }
}
