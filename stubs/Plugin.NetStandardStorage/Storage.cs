// A stand-in of Plugin.NetStandardStorage for this project: the members StorageService and
// DeviceInformationService call, working on real files and folders through System.IO and throwing
// the exceptions they catch (FileNotFoundException for a missing file or folder, ArgumentException
// for a blank path, UnauthorizedAccessException and IOException from the file system).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Plugin.NetStandardStorage.Abstractions.Interfaces;
using Plugin.NetStandardStorage.Abstractions.Types;

namespace Plugin.NetStandardStorage.Abstractions.Types
{
    public enum CreationCollisionOption
    {
        OpenIfExists
    }
}

namespace Plugin.NetStandardStorage.Abstractions.Interfaces
{
    public interface IFile
    {
        string Name { get; }

        string FullPath { get; }

        Stream Open(FileAccess fileAccess);

        void WriteAllText(string contents);

        void Delete();
    }

    public interface IFolder
    {
        string Name { get; }

        string FullPath { get; }

        bool CheckFileExists(string name);

        IFile CreateFile(string name, CreationCollisionOption option);

        IFolder CreateFolder(string name, CreationCollisionOption option);

        IList<IFile> GetFiles();

        void Delete();
    }
}

namespace Plugin.NetStandardStorage.Implementations
{
    public class FileSystem
    {
        /// <summary>The app's local data folder, created when absent.</summary>
        public IFolder LocalStorage => new Folder(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData, System.Environment.SpecialFolderOption.Create));

        public IFolder GetFolderFromPath(string path)
        {
            if (!Directory.Exists(CheckPath(path)))
            {
                throw new FileNotFoundException("The folder was not found at the specified path: " + path, path);
            }

            return new Folder(path);
        }

        public IFile GetFileFromPath(string path)
        {
            if (!System.IO.File.Exists(CheckPath(path)))
            {
                throw new FileNotFoundException("The file was not found at the specified path: " + path, path);
            }

            return new File(path);
        }

        internal static string CheckPath(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                throw new System.ArgumentException("A path is required.", nameof(path));
            }

            return path;
        }
    }

    public class Folder : IFolder
    {
        public Folder(string fullPath)
        {
            FullPath = Path.GetFullPath(fullPath);
            Name = Path.GetFileName(FullPath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar));
        }

        public string Name { get; }

        public string FullPath { get; }

        public bool CheckFileExists(string name) => System.IO.File.Exists(Path.Combine(FullPath, FileSystem.CheckPath(name)));

        /// <summary>
        /// The option argument is never read: an existing file is opened as it is and a missing one
        /// is created empty, which matches OpenIfExists, the only value this stub's enum offers.
        /// </summary>
        public IFile CreateFile(string name, CreationCollisionOption option)
        {
            var path = Path.Combine(FullPath, FileSystem.CheckPath(name));
            if (!System.IO.File.Exists(path))
            {
                using (System.IO.File.Create(path))
                {
                }
            }

            return new File(path);
        }

        /// <summary>
        /// The option argument is never read here either; Directory.CreateDirectory returns the
        /// folder when it already exists, which gives the same result as OpenIfExists.
        /// </summary>
        public IFolder CreateFolder(string name, CreationCollisionOption option) =>
            new Folder(Directory.CreateDirectory(Path.Combine(FullPath, FileSystem.CheckPath(name))).FullName);

        public IList<IFile> GetFiles() => Directory.GetFiles(FullPath).Select(path => (IFile)new File(path)).ToList();

        public void Delete() => Directory.Delete(FullPath, true);
    }

    public class File : IFile
    {
        public File(string fullPath)
        {
            FullPath = Path.GetFullPath(fullPath);
            Name = Path.GetFileName(FullPath);
        }

        public string Name { get; }

        public string FullPath { get; }

        public Stream Open(FileAccess fileAccess) => System.IO.File.Open(FullPath, FileMode.Open, fileAccess);

        public void WriteAllText(string contents) => System.IO.File.WriteAllText(FullPath, contents);

        public void Delete()
        {
            if (!System.IO.File.Exists(FullPath))
            {
                throw new FileNotFoundException("The file was not found at the specified path: " + FullPath, FullPath);
            }

            System.IO.File.Delete(FullPath);
        }
    }
}
