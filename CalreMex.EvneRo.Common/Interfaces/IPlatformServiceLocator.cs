/*
 * Registers platform-specific service implementations into a Unity container passed in by the
 * caller.
 */
using Unity;

namespace CalreMex.EvneRo.Common.Interfaces
{
    public interface IPlatformServiceLocator
    {
        void RegisterPlatformServices(IUnityContainer container);
    }
}
