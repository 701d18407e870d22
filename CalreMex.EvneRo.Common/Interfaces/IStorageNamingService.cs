/*
 * Turns StorageFolder and StorageFile values, data item ids and offline documents into file names,
 * folder names or paths.
 */
namespace CalreMex.EvneRo.Common.Interfaces
{
    public interface IStorageNamingService
    {
        string GetFolderName(StorageFolder storageFolder);

        string GetFileName(StorageFile storageFile);

        string GetDataItemFileName(string dataItemId);

        string GetPath(StorageFolder storageFolder);

        string GetPath(StorageFolder storageFolder, StorageFile storageFile);

        string GetDataItemPath(string dataItemId);

        string GetOfflineDocumentPath(Entities.OfflineDocument offlineDocument);
    }
}
