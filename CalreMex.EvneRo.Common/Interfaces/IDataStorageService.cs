/*
 * Local storage contract for the data set, offline documents, the message box and its state, with
 * matching load calls. Each save or clear reports success as a bool.
 */
using CalreMex.EvneRo.Common.Entities;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace CalreMex.EvneRo.Common.Interfaces
{
    public interface IDataStorageService
    {
        Task<bool> SaveDataAsync(DataInstance dataInstance, CancellationToken cancellationToken);
        Task<bool> SaveDocumentAsync(OfflineDocument offlineDocument, Stream stream);
        Task<bool> SaveMessageBoxAsync(MessageBox messageBox);
        Task<bool> SaveMessageBoxStateAsync(MessageBoxState messageBoxState);
        
        Task<DataInstance> LoadDataAsync();
        Task<MessageBox> LoadMessageBoxAsync();
        Task<MessageBoxState> LoadMessageBoxStateAsync();
        
        Task<bool> ClearDataAsync();
        /// <summary>
        /// Takes the current DataInstance, whereas ClearDataAsync takes nothing.
        /// </summary>
        Task<bool> CleanUpDataAsync(DataInstance dataInstance);
    }
}
