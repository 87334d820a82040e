// Stand-in of the Android platform (Java.IO.File): not the real Java bindings.
using System.IO;
using System.Linq;

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string path)
        {
            Path = path;
        }

        public File(File parent, string child)
        {
            // Path.Combine lets a rooted child replace the parent, whereas Java joins even a child
            // that begins with a separator below the parent.
            Path = System.IO.Path.Combine(parent.Path, child);
        }

        public string Path { get; }

        public string AbsolutePath => System.IO.Path.GetFullPath(Path);

        public string Name => System.IO.Path.GetFileName(Path);

        public bool IsDirectory => Directory.Exists(Path);

        public bool Exists() => Directory.Exists(Path) || System.IO.File.Exists(Path);

        public string[] List() => IsDirectory ? Directory.GetFileSystemEntries(Path).Select(System.IO.Path.GetFileName).ToArray() : null;

        public bool Delete()
        {
            if (Directory.Exists(Path))
            {
                if (Directory.EnumerateFileSystemEntries(Path).Any()) return false;
                Directory.Delete(Path);
                return true;
            }
            if (!System.IO.File.Exists(Path)) return false;
            System.IO.File.Delete(Path);
            return true;
        }

        public bool Mkdirs()
        {
            if (Directory.Exists(Path)) return false;
            Directory.CreateDirectory(Path);
            return true;
        }

        public override string ToString() => Path;
    }
}
