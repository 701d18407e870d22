/*
 * Maps the StorageFolder and StorageFile enum values to fixed folder and file names, and builds
 * absolute paths by joining them to a storage root that comes from device information. Every path
 * is returned with backslashes replaced by forward slashes, so the result uses the same separator
 * on every platform. The constructor accepts only the Android, iOS and UWP platform types. Data
 * item and offline document paths always sit in the data folder, and blank input gives null
 * instead of an exception.
 */
using System;
using System.IO;
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.Common.Entities;
using CalreMex.EvneRo.Common.Interfaces;

namespace CalreMex.EvneRo.Services.Storage
{
    /// <inheritdoc />
    public class StorageNamingService : IStorageNamingService
    {
        /// <summary>
        ///     The data folder name.
        /// </summary>
        private const string DataFolderName = "Data";

        /// <summary>
        ///     The AppSettings file name.
        /// </summary>
        private const string AppSettingsFileName = "AppSettings.json";

        /// <summary>
        ///     The AppState file name.
        /// </summary>
        private const string AppStateFileName = "AppState.json";

        /// <summary>
        ///     The DataSet file name.
        /// </summary>
        private const string DataSetFileName = "DataSet.json";

        /// <summary>
        ///     The MessageBox file name.
        /// </summary>
        private const string MessageBoxFileName = "MessageBox.json";

        /// <summary>
        ///     The MessageBoxState file name.
        /// </summary>
        private const string MessageBoxStateFileName = "MessageBoxState.json";

        /// <summary>
        ///     The Log file name.
        /// </summary>
        private const string LogFileName = "Log.txt";

        /// <summary>
        ///     The data item file name template.
        /// </summary>
        private const string DataItemFileNameTemplate = "DataItem{0}.json";

        /// <summary>
        ///     The absolute root path to the app's local data folder.
        /// </summary>
        private readonly string absoluteRootPath;

        /// <summary>
        ///     Initializes a new instance of the <see cref="StorageNamingService" /> class.
        /// </summary>
        /// <param name="deviceInformationService">THe device information service.</param>
        public StorageNamingService(IDeviceInformationService deviceInformationService)
        {
            // Any platform type other than the three listed throws here, so an instance is never
            // created with an unsupported platform.
            switch (deviceInformationService.PlatformType)
            {
                case PlatformType.Android:
                case PlatformType.Ios:
                case PlatformType.Uwp:
                    break;
                default:
                    throw new InvalidOperationException(
                        $"SNS: Unable to operate on non-supported platform: {deviceInformationService.PlatformType}");
            }

            absoluteRootPath = deviceInformationService.StorageRootPath;
        }

        /// <inheritdoc />
        public string GetFolderName(StorageFolder storageFolder)
        {
            switch (storageFolder)
            {
                case StorageFolder.Application:
                    // The Application folder maps to an empty name, so Path.Combine(root, "")
                    // gives the storage root itself; clearing this folder therefore clears the
                    // root.
                    return string.Empty;
                case StorageFolder.Data:
                    return DataFolderName;
                default:
                    // Unknown enum values throw instead of returning a fallback name, so a new
                    // StorageFolder member must be added here before it is used.
                    throw new ArgumentOutOfRangeException(nameof(storageFolder), "Unsupported data store");
            }
        }

        /// <inheritdoc />
        public string GetFileName(StorageFile storageFile)
        {
            // The section comments group the files by folder, but the code does not check that a
            // file is paired with its intended folder; GetPath accepts any combination.
            switch (storageFile)
            {
                // Settings
                case StorageFile.AppSettings:
                    return AppSettingsFileName;
                case StorageFile.AppState:
                    return AppStateFileName;

                // Data
                case StorageFile.DataSet:
                    return DataSetFileName;
                case StorageFile.MessageBox:
                    return MessageBoxFileName;
                case StorageFile.MessageBoxState:
                    return MessageBoxStateFileName;

                // Root
                case StorageFile.Log:
                    return LogFileName;
                default:
                    throw new ArgumentOutOfRangeException(nameof(storageFile), "Unsupported data file");
            }
        }

        /// <inheritdoc />
        public string GetDataItemFileName(string dataItemId)
        {
            // A null or whitespace id gives null instead of a file name like "DataItem.json".
            if (string.IsNullOrWhiteSpace(dataItemId))
            {
                return null;
            }

            // The id is trimmed before formatting; for example, " 42 " gives "DataItem42.json".
            return string.Format(DataItemFileNameTemplate, dataItemId.Trim());
        }

        /// <inheritdoc />
        public string GetPath(StorageFolder storageFolder)
        {
            var storageFolderName = GetFolderName(storageFolder);
            // Replace runs after Path.Combine, so on a platform that joins with backslashes, a
            // root of C:\app gives C:\app\Data, which is returned as "C:/app/Data" for the Data
            // folder.
            return Path.Combine(absoluteRootPath, storageFolderName).Replace("\\", "/");
        }

        /// <inheritdoc />
        public string GetPath(StorageFolder storageFolder, StorageFile storageFile)
        {
            var storageFolderName = GetFolderName(storageFolder);
            var storageFileName = GetFileName(storageFile);

            return Path.Combine(absoluteRootPath, storageFolderName, storageFileName).Replace("\\", "/");
        }

        /// <inheritdoc />
        public string GetDataItemPath(string dataItemId)
        {
            var dataItemFileName = GetDataItemFileName(dataItemId);

            // This passes on the null from GetDataItemFileName for a blank id, so callers must
            // handle a null path.
            if (string.IsNullOrWhiteSpace(dataItemFileName))
            {
                return null;
            }

            return Path.Combine(absoluteRootPath, GetFolderName(StorageFolder.Data), dataItemFileName).Replace("\\", "/");
        }

        /// <inheritdoc />
        public string GetOfflineDocumentPath(OfflineDocument offlineDocument)
        {
            // A null document or a blank file name both give null; otherwise the file name is used
            // as given, without trimming, inside the data folder.
            var documentFileName = offlineDocument?.FileName;

            if (string.IsNullOrWhiteSpace(documentFileName))
            {
                return null;
            }

            return Path.Combine(absoluteRootPath, GetFolderName(StorageFolder.Data), documentFileName).Replace("\\", "/");
        }
    }
}
