/*
 * Fetches support information asynchronously, cancellable by token, and returns a bool result.
 */
using System.Threading;
using System.Threading.Tasks;

namespace CalreMex.EvneRo.Common.Interfaces
{
    public interface ISupportInfoService
    {
        Task<bool> GetSupportInfoAsync(CancellationToken cancellationToken = default(CancellationToken));
    }
}
