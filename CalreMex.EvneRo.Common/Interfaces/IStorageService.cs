/*
 * Low-level file-system contract over string paths. It covers existence checks, creating, clearing
 * and deleting folders, reading, appending and saving streams, reading and writing text, and
 * copying, moving and renaming. Most operations return a bool task result, while the time and size
 * queries return nullable values.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace CalreMex.EvneRo.Common.Interfaces
{
    public interface IStorageService
    {
        Task<bool> FolderExistsAsync(string path);

        Task<bool> FileExistsAsync(string path);

        Task<bool> CreateFolderAsync(string path);

        Task<bool> ClearFolderAsync(string path, Func<string, bool> filter = null);

        /// <summary>
        /// This DeleteFilesAsync overload takes a folder and an explicit list of names; the
        /// overload below takes a string filter instead.
        /// </summary>
        Task<bool> DeleteFilesAsync(string path, IList<string> filesToDelete);

        Task<Stream> GetStreamAsync(string path);

        Task<Stream> GetStreamForAppendingAsync(string path);

        Task<bool> SaveStreamAsync(string path, Stream stream);

        Task<bool> SaveFileAsync(string path, string content);

        Task<string> ReadFileAsync(string path);

        Task<bool> DeleteFolderAsync(string path);

        Task<bool> DeleteFileAsync(string path);

        Task<bool> DeleteFilesAsync(string folder, string filter);

        Task<bool> CopyFolderAsync(string sourcePath, string targetPath);

        Task<bool> CopyFileAsync(string sourcePath, string targetPath);

        Task<bool> MoveFolderAsync(string sourcePath, string targetPath);

        Task<bool> RenameFileAsync(string sourcePath, string targetPath);

        Task<bool> MoveFileAsync(string sourcePath, string targetPath);

        Task<DateTimeOffset?> GetFileCreationTimeAsync(string path);

        Task<DateTimeOffset?> GetFileLastWriteTimeAsync(string path);

        Task<long?> GetFileSizeAsync(string path);

        Task<IList<string>> GetFileNamesAsync(string path);
    }
}
