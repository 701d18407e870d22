/*
 * A disposable view model, initialized asynchronously from arguments derived from ViewArgs.
 */
using System;
using System.Threading.Tasks;

namespace CalreMex.EvneRo.Common.Interfaces
{
    public interface IViewModel<in TViewArgs> : IDisposable
        where TViewArgs : ViewArgs
    {
        Task InitializeAsync(TViewArgs viewArgs);
    }
}
