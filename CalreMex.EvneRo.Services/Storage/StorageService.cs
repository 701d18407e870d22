/*
 * Maps string paths onto the NetStandardStorage file system behind IStorageService. Most
 * path-based methods normalize the path to the separator chosen in the constructor and split off
 * the last segment with GetFolderOrFileName and GetParentFolderPath. They then resolve the parent
 * through GetFolderAsync, open or create the file or folder, and act on it. The private helpers
 * wrap the library's synchronous calls in completed tasks and log most failures, handing back null
 * or false so callers check results rather than catch exceptions. Returned streams stay open and
 * belong to the caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.Common.Interfaces;
using Plugin.NetStandardStorage.Abstractions.Interfaces;
using Plugin.NetStandardStorage.Abstractions.Types;
using Plugin.NetStandardStorage.Implementations;

namespace CalreMex.EvneRo.Services.Storage
{
	public class StorageService : IStorageService
	{
		private readonly ILoggingService loggingService;
		/// <summary>
		/// Separator every path is rewritten to before it is split; the alternate character is
		/// accepted on input and replaced with this one by GetNormalizedPath.
		/// </summary>
		private readonly char directorySeparatorChar;
		private readonly char altDirectorySeparatorChar;
		/// <summary>
		/// Resolves path strings to library folder and file objects; all further operations run on
		/// the objects it returns.
		/// </summary>
		private readonly FileSystem fileSystem;

		public StorageService(IDeviceInformationService deviceInformationService, ILoggingService loggingService)
		{
			this.loggingService = loggingService;

			// UWP gets backslash as the main separator and every other platform gets forward
			// slash, so on a non-UWP device "data\logs" is read as "data/logs".
			if (deviceInformationService.PlatformType == PlatformType.Uwp)
			{
				directorySeparatorChar = '\\';
				altDirectorySeparatorChar = '/';
			}
			else
			{
				directorySeparatorChar = '/';
				altDirectorySeparatorChar = '\\';
			}

			fileSystem = new FileSystem();
		}

		public async Task<bool> FolderExistsAsync(string path)
		{
			// A null path is answered false before any lookup; other malformed paths reach
			// GetFolderAsync, which may log them.
			if (path == null)
			{
				return false;
			}

			// Passing false keeps a folder that simply does not exist out of the error log, since
			// a negative answer is a normal result here.
			var folder = await GetFolderAsync(path, false).ConfigureAwait(false);
			return folder != null;
		}

		public async Task<bool> FileExistsAsync(string path)
		{
			// For "data/logs/app.txt" the name is "app.txt" and the parent "data/logs"; a path
			// ending in a separator yields an empty name, so the parent is null and the answer is
			// false.
			var fileName = GetFolderOrFileName(path);
			var parentFolderPath = GetParentFolderPath(path, fileName);

			if (fileName == null || parentFolderPath == null)
			{
				return false;
			}

			// As in FolderExistsAsync, a missing parent folder is an ordinary false and is not
			// logged as not found.
			var storageFolder = await GetFolderAsync(parentFolderPath, false).ConfigureAwait(false);
			if (storageFolder == null)
			{
				return false;
			}

			return storageFolder.CheckFileExists(fileName);
		}

		public async Task<bool> CreateFolderAsync(string path)
		{
			// Only the last segment is created: for "cache/images" the folder "cache" must already
			// resolve, and "images" is then opened or created inside it.
			var folderName = GetFolderOrFileName(path);
			var parentFolderPath = GetParentFolderPath(path, folderName);

			if (folderName == null || parentFolderPath == null)
			{
				return false;
			}

			var parentFolder = await GetFolderAsync(parentFolderPath, true).ConfigureAwait(false);
			if (parentFolder == null)
			{
				return false;
			}

			// OpenIfExists makes an existing folder count as success, so calling this twice for
			// the same path returns true both times.
			var folder = await OpenOrCreateFolderAsync(parentFolder, folderName).ConfigureAwait(false);
			return folder != null;
		}

		public async Task<bool> ClearFolderAsync(string path, Func<string, bool> filter = null)
		{
			// Blank paths are rejected here, before the lookup; the filter itself is applied by
			// the private overload.
			if (string.IsNullOrWhiteSpace(path))
			{
				return false;
			}

			var folder = await GetFolderAsync(path, true).ConfigureAwait(false);
			if (folder == null)
			{
				return false;
			}

			return await ClearFolderAsync(folder, filter).ConfigureAwait(false);
		}

		/// <summary>
		/// Resolves the folder and hands selection and deletion to DeleteStoredFilesAsync; a blank
		/// path or an unresolved folder gives false without touching any file.
		/// </summary>
		public async Task<bool> DeleteFilesAsync(string path, IList<string> filesToDelete)
		{
			if (string.IsNullOrWhiteSpace(path))
			{
				return false;
			}

			var folder = await GetFolderAsync(path, true).ConfigureAwait(false);
			if (folder == null)
			{
				return false;
			}

			return await DeleteStoredFilesAsync(folder, filesToDelete).ConfigureAwait(false);
		}

		public async Task<Stream> GetStreamAsync(string path)
		{
			// The file is created when missing, since GetRandomAccessStreamAsync opens it with
			// OpenIfExists; the caller must dispose the returned stream.
			var fileStream = await GetRandomAccessStreamAsync(path, FileAccess.ReadWrite).ConfigureAwait(false);
			if (fileStream == null)
			{
				return null;
			}

			try
			{
				return fileStream;
			}
			catch (Exception ex)
			{
				loggingService.LogError("SS: Error getting access to file at location " + path + ". Exception. Error message: " + ex.Message);
			}

			return null;
		}

		public async Task<Stream> GetStreamForAppendingAsync(string path)
		{
			var fileStream = await GetRandomAccessStreamAsync(path, FileAccess.ReadWrite).ConfigureAwait(false);
			if (fileStream == null)
			{
				return null;
			}

			try
			{
				// Moving to the end makes the next write append; setting Position throws on a
				// stream that cannot seek, which is logged and makes the result null.
				fileStream.Position = fileStream.Length;

				return fileStream;
			}
			catch (Exception ex)
			{
				loggingService.LogError("SS: Error getting access to file at location " + path + ". Exception. Error message: " + ex.Message);
			}

			return null;
		}

		public async Task<bool> SaveStreamAsync(string path, Stream stream)
		{
			// A missing target file is created; an unresolvable parent folder or a malformed path
			// gives false.
			var fileStream = await GetRandomAccessStreamAsync(path, FileAccess.ReadWrite).ConfigureAwait(false);
			if (fileStream == null)
			{
				return false;
			}

			try
			{
				// The using block closes the target whether the copy succeeds or throws.
				using (fileStream)
				{
					try
					{
						// The copy starts at the source's current position and is not rewound
						// first. Writing begins at offset 0 of the target, which is then cut at the
						// end of the copy, so a shorter payload leaves no old tail bytes behind.
						stream.CopyTo(fileStream);
						fileStream.SetLength(fileStream.Position);

						return true;
					}
					catch (IOException ex)
					{
						// Only an IOException from the copy is reported as a write error; any
						// other exception passes through disposal to the outer handler and is
						// logged as an access error.
						loggingService.LogError("SS: Error writing to stream at location " + path + ". Exception. Error message: " + ex.Message);
					}
				}
			}
			catch (Exception ex)
			{
				loggingService.LogError("SS: Error getting access to file at location " + path + ". Exception. Error message: " + ex.Message);
			}

			return false;
		}

		public async Task<bool> SaveFileAsync(string path, string content)
		{
			// A file that does not exist yet is created in its existing parent folder.
			var fileName = GetFolderOrFileName(path);
			var parentFolderPath = GetParentFolderPath(path, fileName);
			// A null parent path skips the lookup; CreateFileAsync then receives a null folder and
			// returns null, so the method returns false without logging.
			var parentFolder = parentFolderPath == null ? null : await GetFolderAsync(parentFolderPath, true).ConfigureAwait(false);
			var file = await CreateFileAsync(parentFolder, fileName, CreationCollisionOption.OpenIfExists).ConfigureAwait(false);
			if (file == null)
			{
				return false;
			}

			try
			{
				file.WriteAllText(content);

				return true;
			}
			catch (Exception)
			{
				// A failed write returns false without an entry in the log.
				return false;
			}
		}

		public async Task<string> ReadFileAsync(string path)
		{
			// Only an existing file is opened, for reading; an absent path returns null.
			var fileStream = await OpenStreamAsync(await GetFileAsync(path, false).ConfigureAwait(false), FileAccess.Read).ConfigureAwait(false);
			// GetFileAsync is asked not to log a missing file, so an absent path returns null
			// quietly.
			if (fileStream == null)
			{
				return null;
			}

			try
			{
				using (fileStream)
				using (var memoryStream = new MemoryStream())
				{
					// The whole file is buffered in memory before decoding, so the file's size
					// bounds the memory this read needs.
					await fileStream.CopyToAsync(memoryStream).ConfigureAwait(false);
					// Invalid UTF-8 byte sequences decode to replacement characters rather than
					// raising an error.
					return Encoding.UTF8.GetString(memoryStream.ToArray());
				}
			}
			catch (Exception ex)
			{
				loggingService.LogError("SS: Error reading contents of file " + path + ". Error message: " + ex.Message);
			}

			return null;
		}

		public async Task<bool> DeleteFolderAsync(string path)
		{
			// Passing true logs a missing folder as an error, unlike FolderExistsAsync.
			var folder = await GetFolderAsync(path, true).ConfigureAwait(false);
			if (folder == null)
			{
				return false;
			}

			try
			{
				folder.Delete();
				return true;
			}
			catch (UnauthorizedAccessException ex)
			{
				loggingService.LogError("SS: Error deleting folder " + path + ". Unauthorized access exception. Error message: " + ex.Message);
			}
			catch (Exception ex)
			{
				loggingService.LogError("SS: Error deleting folder " + path + ". Unexpected exception. Error message: " + ex.Message);
			}

			return false;
		}

		public async Task<bool> DeleteFileAsync(string path)
		{
			// Unlike the private DeleteFileAsync overload, a FileNotFoundException thrown by
			// Delete lands in the general handler here and returns false.
			var file = await GetFileAsync(path, true).ConfigureAwait(false);
			if (file == null)
			{
				return false;
			}

			try
			{
				file.Delete();
				return true;
			}
			catch (UnauthorizedAccessException ex)
			{
				loggingService.LogError("SS: Error deleting file " + path + ". Unauthorized access exception. Error message: " + ex.Message);
			}
			catch (Exception ex)
			{
				loggingService.LogError("SS: Error deleting file " + path + ". Unexpected exception. Error message: " + ex.Message);
			}

			return false;
		}

		public async Task<bool> DeleteFilesAsync(string folder, string filter)
		{
			return await Task.FromResult(false).ConfigureAwait(false);
		}

		public async Task<bool> CopyFolderAsync(string sourcePath, string targetPath)
		{
			return await Task.FromResult(false).ConfigureAwait(false);
		}

		public async Task<bool> CopyFileAsync(string sourcePath, string targetPath)
		{
			return await Task.FromResult(false).ConfigureAwait(false);
		}

		public async Task<bool> MoveFolderAsync(string sourcePath, string targetPath)
		{
			return await Task.FromResult(false).ConfigureAwait(false);
		}

		public async Task<bool> RenameFileAsync(string sourcePath, string targetPath)
		{
			return await Task.FromResult(false).ConfigureAwait(false);
		}

		public async Task<bool> MoveFileAsync(string sourcePath, string targetPath)
		{
			return await Task.FromResult(false).ConfigureAwait(false);
		}

		public async Task<DateTimeOffset?> GetFileCreationTimeAsync(string path)
		{
			var file = await GetFileAsync(path, true).ConfigureAwait(false);
			if (file == null)
			{
				return null;
			}

			try
			{
				return DateTimeOffset.Now;
			}
			catch (Exception)
			{
				return null;
			}
		}

		public async Task<DateTimeOffset?> GetFileLastWriteTimeAsync(string path)
		{
			var file = await GetFileAsync(path, true).ConfigureAwait(false);
			if (file == null)
			{
				return null;
			}

			try
			{
				return DateTimeOffset.Now;
			}
			catch (Exception)
			{
				return null;
			}
		}

		public async Task<long?> GetFileSizeAsync(string path)
		{
			var file = await GetFileAsync(path, true).ConfigureAwait(false);
			if (file == null)
			{
				return null;
			}

			try
			{
				return 0;
			}
			catch (Exception)
			{
				return null;
			}
		}

		public async Task<IList<string>> GetFileNamesAsync(string path)
		{
			// A folder that cannot be resolved or enumerated gives null, while an empty folder
			// gives an empty list, so callers can tell the two apart.
			var folder = await GetFolderAsync(path, true).ConfigureAwait(false);
			return GetFileNames(folder);
		}

		/// <summary>
		/// Wraps the synchronous lookup in a completed task and turns every exception into a null
		/// result. A not-found folder is logged only when reportFileNotFoundException is true;
		/// access, argument and other failures are always logged.
		/// </summary>
		private Task<IFolder> GetFolderAsync(string path, bool reportFileNotFoundException)
		{
			try
			{
				return Task.FromResult(fileSystem.GetFolderFromPath(path));
			}
			catch (FileNotFoundException e)
			{
				if (reportFileNotFoundException)
				{
					loggingService.LogError("SS: Error getting access to storage at location " + path + ". File not found exception. Error message: " + e.Message);
				}
			}
			catch (UnauthorizedAccessException e)
			{
				loggingService.LogError("SS: Error getting access to storage at location " + path + ". Unauthorized access exception. Error message: " + e.Message);
			}
			catch (ArgumentException e)
			{
				loggingService.LogError("SS: Error getting access to storage at location " + path + ". Argument exception. Error message: " + e.Message);
			}
			catch (Exception e)
			{
				loggingService.LogError("SS: Error getting access to storage at location " + path + ". Exception. Error message: " + e.Message);
			}

			return Task.FromResult<IFolder>(null);
		}

		/// <summary>
		/// Same pattern as GetFolderAsync, but with no catch for general exceptions: anything other
		/// than not-found, access or argument errors is thrown from this call into the awaiting
		/// caller.
		/// </summary>
		private Task<IFile> GetFileAsync(string path, bool reportFileNotFoundException)
		{
			try
			{
				fileSystem.GetFileFromPath(path);
				return Task.FromResult(fileSystem.GetFileFromPath(path));
			}
			catch (FileNotFoundException e)
			{
				if (reportFileNotFoundException)
				{
					loggingService.LogError("SS: Error getting access to storage at location " + path + ". File not found exception. Error message: " + e.Message);
				}
			}
			catch (UnauthorizedAccessException e)
			{
				loggingService.LogError("SS: Error getting access to file at location " + path + ". Unauthorized access exception. Error message: " + e.Message);
			}
			catch (ArgumentException e)
			{
				loggingService.LogError("SS: Error getting access to file at location " + path + ". Argument exception. Error message: " + e.Message);
			}

			return Task.FromResult<IFile>(null);
		}

		/// <summary>
		/// A null folder or a blank name returns null without logging; SaveFileAsync relies on this
		/// to fold an earlier lookup failure into one null check.
		/// </summary>
		private Task<IFile> CreateFileAsync(IFolder storageFolder, string fileName, CreationCollisionOption options)
		{
			if (storageFolder == null || string.IsNullOrWhiteSpace(fileName))
			{
				return Task.FromResult<IFile>(null);
			}

			try
			{
				return Task.FromResult(storageFolder.CreateFile(fileName, options));
			}
			catch (FileNotFoundException e)
			{
				loggingService.LogError("SS: Error opening or creating file at location " + storageFolder.FullPath + ". File not found exception. Error message: " + e.Message);
			}
			catch (UnauthorizedAccessException e)
			{
				loggingService.LogError("SS: Error opening or creating file at location " + storageFolder.FullPath + ". Unauthorized access exception. Error message: " + e.Message);
			}
			catch (ArgumentException e)
			{
				loggingService.LogError("SS: Error opening or creating file at location " + storageFolder.FullPath + ". Argument exception. Error message: " + e.Message);
			}
			catch (Exception e)
			{
				loggingService.LogError("SS: Error opening or creating file at location " + storageFolder.FullPath + ". Exception. Error message: " + e.Message);
			}

			return Task.FromResult<IFile>(null);
		}

		/// <summary>
		/// Deletes the folder's files one at a time through the private DeleteFileAsync, stopping
		/// at the first failure; files deleted before it stay deleted.
		/// </summary>
		private async Task<bool> ClearFolderAsync(IFolder folder, Func<string, bool> filter)
		{
			if (folder == null)
			{
				return false;
			}

			try
			{
				var files = folder.GetFiles();
				// With a filter, null entries are skipped and each remaining file is selected when
				// the filter returns true for its name; without one, every file is deleted.
				var filesToDelete = filter != null ? files.Where(file => file != null && filter(file.Name)).ToList() : files;

				foreach (var file in filesToDelete)
				{
					if (!await DeleteFileAsync(file).ConfigureAwait(false))
					{
						return false;
					}
				}

				return true;
			}
			catch (FileNotFoundException ex)
			{
				loggingService.LogError("SS: Error clearing folder " + folder.Name + " at location " + folder.FullPath + ". The folder is not found. Error message: " + ex.Message);
			}
			catch (UnauthorizedAccessException ex)
			{
				loggingService.LogError("SS: Error getting access to folder " + folder.Name + " at location " + folder.FullPath + ". Unauthorized access exception. Error message: " + ex.Message);
			}
			catch (Exception ex)
			{
				loggingService.LogError("SS: Error clearing folder " + folder.Name + " at location " + folder.FullPath + ". Exception. Error message: " + ex.Message);
			}

			return false;
		}

		private async Task<bool> DeleteStoredFilesAsync(IFolder folder, IList<string> filesToDelete)
		{
			if (folder == null)
			{
				return false;
			}

			try
			{
				var files = folder.GetFiles();
				// A file is selected when its name equals a listed entry, so "log" matches neither
				// "log1.txt" nor "catalog.db". A null list selects all files, while an empty list
				// selects none.
				var deleteList = filesToDelete != null ? files.Where(p => filesToDelete.Contains(p.Name)).ToList() : files;

				foreach (var file in deleteList)
				{
					try
					{
						// The loop stops at the first failed deletion, which is logged. Files
						// already removed stay removed, and the result is false.
						if (!await DeleteFileAsync(file).ConfigureAwait(false))
						{
							return false;
						}
					}
					catch (Exception)
					{
						return false;
					}
				}

				return true;
			}
			catch (FileNotFoundException ex)
			{
				loggingService.LogError("SS: Error clearing folder " + folder.Name + " at location " + folder.FullPath + ". The folder is not found. Error message: " + ex.Message);
			}
			catch (UnauthorizedAccessException ex)
			{
				loggingService.LogError("SS: Error getting access to folder " + folder.Name + " at location " + folder.FullPath + ". Unauthorized access exception. Error message: " + ex.Message);
			}
			catch (Exception ex)
			{
				loggingService.LogError("SS: Error clearing folder " + folder.Name + " at location " + folder.FullPath + ". Exception. Error message: " + ex.Message);
			}

			return false;
		}

		/// <summary>
		/// Returns true when the file is gone afterwards, whether deleted here or already missing.
		/// </summary>
		private Task<bool> DeleteFileAsync(IFile file)
		{
			if (file == null)
			{
				return Task.FromResult(false);
			}

			try
			{
				file.Delete();
				loggingService.LogInformation("SS: Successfuly deleted file " + file.Name);
				return Task.FromResult(true);
			}
			catch (FileNotFoundException)
			{
				// A file that vanished between listing and deleting counts as deleted, so a
				// concurrent removal does not stop a folder from being cleared.
				return Task.FromResult(true);
			}
			catch (UnauthorizedAccessException e)
			{
				loggingService.LogError("SS: Error deleting file " + file.Name + " due to access violation. Unauthorized access exception. Error message: " + e.Message);
			}
			catch (Exception e)
			{
				loggingService.LogError("SS: Error deleting file " + file.Name + ". Exception. Error message: " + e.Message);
			}

			return Task.FromResult(false);
		}

		/// <summary>
		/// The parent must be non-null; CreateFolderAsync checks it first. Any failure is logged
		/// and gives null.
		/// </summary>
		private Task<IFolder> OpenOrCreateFolderAsync(IFolder parentFolder, string folderName)
		{
			try
			{
				return Task.FromResult(parentFolder.CreateFolder(folderName, CreationCollisionOption.OpenIfExists));
			}
			catch (FileNotFoundException e)
			{
				loggingService.LogError("SS: Error opening or creating folder " + folderName + " at location " + parentFolder.FullPath + ". File not found exception. Error message: " + e.Message);
			}
			catch (UnauthorizedAccessException e)
			{
				loggingService.LogError("SS: Error getting access to folder " + folderName + " at location " + parentFolder.FullPath + ". Unauthorized access exception. Error message: " + e.Message);
			}
			catch (Exception e)
			{
				loggingService.LogError("SS: Error getting access to folder " + folderName + " at location " + parentFolder.FullPath + ". Exception. Error message: " + e.Message);
			}

			return Task.FromResult<IFolder>(null);
		}

		/// <summary>
		/// Shared open path for the stream methods: split the path, resolve the parent folder, open
		/// or create the file, then open it. The first step that fails ends the chain with null; a
		/// malformed path returns null without logging.
		/// </summary>
		private async Task<Stream> GetRandomAccessStreamAsync(string path, FileAccess accessMode)
		{
			var fileName = GetFolderOrFileName(path);
			var parentFolderPath = GetParentFolderPath(path, fileName);

			if (fileName == null || parentFolderPath == null)
			{
				return null;
			}

			var storageFolder = await GetFolderAsync(parentFolderPath, true).ConfigureAwait(false);
			if (storageFolder == null)
			{
				return null;
			}

			var storageFile = await CreateFileAsync(storageFolder, fileName, CreationCollisionOption.OpenIfExists).ConfigureAwait(false);
			if (storageFile == null)
			{
				return null;
			}

			return await OpenStreamAsync(storageFile, accessMode).ConfigureAwait(false);
		}

		/// <summary>
		/// A null file passes straight through as a null stream, which lets ReadFileAsync chain
		/// this directly onto GetFileAsync.
		/// </summary>
		private Task<Stream> OpenStreamAsync(IFile storageFile, FileAccess accessMode)
		{
			if (storageFile == null)
			{
				return Task.FromResult<Stream>(null);
			}

			try
			{
				return Task.FromResult(storageFile.Open(accessMode));
			}
			catch (UnauthorizedAccessException e)
			{
				loggingService.LogError("SS: Error opening file at location " + storageFile.FullPath + ". Unauthorized access exception. Error message: " + e.Message);
			}
			catch (Exception e)
			{
				loggingService.LogError("SS: Error opening file at location " + storageFile.FullPath + ". Exception. Error message: " + e.Message);
			}

			return Task.FromResult<Stream>(null);
		}

		/// <summary>
		/// Lists file names only, not full paths; null means the folder was null or the listing
		/// failed.
		/// </summary>
		private IList<string> GetFileNames(IFolder folder)
		{
			if (folder == null)
			{
				return null;
			}

			try
			{
				var files = folder.GetFiles();
				return files.Select(f => f.Name).ToList();
			}
			catch (FileNotFoundException e)
			{
				loggingService.LogError("SS: Error enumerating folder " + folder.Name + " at location " + folder.FullPath + ". The folder is not found. Error message: " + e.Message);
			}
			catch (UnauthorizedAccessException e)
			{
				loggingService.LogError("SS: Error getting access to folder " + folder.Name + " at location " + folder.FullPath + ". Unauthorized access exception. Error message: " + e.Message);
			}
			catch (Exception e)
			{
				loggingService.LogError("SS: Error enumerating folder " + folder.Name + " at location " + folder.FullPath + ". Exception. Error message: " + e.Message);
			}

			return null;
		}

		/// <summary>
		/// Strips the trailing name and any separators before it. For "data/logs/app.txt" and
		/// "app.txt", 17 minus 7 leaves "data/logs/", trimmed to "data/logs". A bare "app.txt"
		/// gives an empty string, and a blank path or name gives null.
		/// </summary>
		private string GetParentFolderPath(string path, string folderOrFileName)
		{
			if (string.IsNullOrWhiteSpace(path) || string.IsNullOrWhiteSpace(folderOrFileName) || !path.EndsWith(folderOrFileName))
			{
				return null;
			}

			// Cutting the normalized string by the raw path's length holds because replacing one
			// character with another keeps the length unchanged.
			return GetNormalizedPath(path)?.Substring(0, path.Length - folderOrFileName.Length).TrimEnd(directorySeparatorChar);
		}

		/// <summary>
		/// Takes the text after the last separator; a trailing separator yields an empty string,
		/// and a null path yields null.
		/// </summary>
		private string GetFolderOrFileName(string path)
		{
			return GetNormalizedPath(path)?.Split(directorySeparatorChar).LastOrDefault();
		}

		/// <summary>
		/// Converts every alternate separator to the main one, so each later split and trim sees a
		/// single separator character.
		/// </summary>
		private string GetNormalizedPath(string path)
		{
			return path?.Replace(altDirectorySeparatorChar, directorySeparatorChar);
		}
	}
}
