/*
 * Data access contract. It reports a busy state, raises status and data change events, loads items
 * by path, checks for new data, clears cached or all data, and saves offline documents.
 */
using CalreMex.EvneRo.Common.Entities;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace CalreMex.EvneRo.Common.Interfaces
{
    public interface IDataService
    {
        bool IsBusy { get; }    
        
        event EventHandler<DataServiceStatusChangedEventArgs> StatusChanged;
        event EventHandler<DataServiceDataChangedEventArgs> DataChanged;

        Task<DataItem> GetDataItemForPathAsync(DataItemPath dataItemPath);
        Task CheckNewDataAsync();
        Task ClearCachedDataAsync();
        Task<bool> ClearDataAsync();
        Task<bool> SaveOfflineDocumentAsync(OfflineDocument offlineDocument, CancellationToken cancellationToken);
    }
}
