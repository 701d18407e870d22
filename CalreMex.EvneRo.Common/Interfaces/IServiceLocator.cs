/*
 * Takes a platform locator, initializes asynchronously and resolves services by type.
 */
using System.Threading.Tasks;

namespace CalreMex.EvneRo.Common.Interfaces
{
    public interface IServiceLocator
    {
        void RegisterPlatformServiceLocator(IPlatformServiceLocator platformServiceLocator);

        Task InitializeAsync();

        T Resolve<T>();
    }
}
