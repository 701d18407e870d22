/*
 * Higher-level file access: checks whether a file exists, loads and saves typed data with optional
 * decryption or encryption, saves raw streams, deletes files, clears all data or one folder, and
 * lists file names.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace CalreMex.EvneRo.Common.Interfaces
{
    public interface IStorageAccessService
    {
        Task<bool> FileExistsAsync(string filePath);

        Task<T> LoadFileAsync<T>(string filePath, bool decrypt);
        Task<bool> SaveFileAsync<T>(string filePath, T data, bool encrypt);
        Task<bool> SaveFileAsync(string filePath, Stream stream);
        Task<bool> DeleteFileAsync(string filePath);

        Task<bool> ClearDataAsync();

        Task<bool> ClearFolderAsync(string path, System.Func<string, bool> filter = null);

        Task<IList<string>> GetFileNamesAsync(string path);
    }
}
