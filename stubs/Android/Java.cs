// Stand-in of the Android host (Java.Lang, Java.IO, Java.Util bindings) for this project:
// only the members the app calls, working on the local machine.
using System;

namespace Java.Lang
{
    /// <summary>Base of every bound Java object; disposal runs Dispose(bool) once.</summary>
    public class Object : IDisposable
    {
        public bool IsDisposed { get; private set; }

        public void Dispose()
        {
            if (IsDisposed)
            {
                return;
            }

            IsDisposed = true;
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }
}

namespace Java.IO
{
    /// <summary>A path on the device's file system.</summary>
    public class File : Java.Lang.Object
    {
        public File(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public string Name => System.IO.Path.GetFileName(Path);

        public bool Exists() => System.IO.File.Exists(Path) || System.IO.Directory.Exists(Path);
    }
}

namespace Java.Util
{
    /// <summary>A device locale, as a BCP 47 language tag.</summary>
    public class Locale : Java.Lang.Object
    {
        private readonly string languageTag;

        public Locale(string languageTag)
        {
            this.languageTag = languageTag;
        }

        public string ToLanguageTag() => languageTag;
    }
}
