/*
 * Managed configuration that raises property-change notifications and is refreshed from another
 * configuration through Update.
 */
using System.ComponentModel;

namespace CalreMex.EvneRo.Common.Interfaces
{
    public interface IObservableManagedAppConfig : IManagedAppConfig, INotifyPropertyChanged
    {
        void Update(IManagedAppConfig configuration);
    }
}
