/*
 * Resets the app asynchronously and returns whether the reset succeeded.
 */
using System.Threading.Tasks;

namespace CalreMex.EvneRo.Common.Interfaces
{
    public interface IAppResetService
    {
        Task<bool> ResetAppAsync();
    }
}
