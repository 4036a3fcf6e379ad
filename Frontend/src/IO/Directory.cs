/*
 * Wraps System.IO.DirectoryInfo behind IDirectory and keeps the DirectoryPath it was built from.
 * Exists, Hidden, Create and Delete pass straight through to the DirectoryInfo. Searches map
 * SearchScope.Current to the top level only and any other scope to all subdirectories. Each hit is
 * wrapped in a new Directory or File built from its full name.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Frontend.IO
{
    internal sealed class Directory : IDirectory
    {
        private readonly System.IO.DirectoryInfo _directory;

        public DirectoryPath Path { get; }
        Path IFileSystemInfo.Path => Path;
        public bool Exists => _directory.Exists;
        public bool Hidden => (_directory.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden;

        public Directory(DirectoryPath path)
        {
            Path = path;
            _directory = new System.IO.DirectoryInfo(Path.FullPath);
        }

        public void Create()
        {
            _directory.Create();
        }

        public void Delete(bool recursive)
        {
            _directory.Delete(recursive);
        }

        public IEnumerable<IDirectory> GetDirectories(string filter, SearchScope scope)
        {
            // The DirectoryInfo call returns a finished array, but Select is lazy, so the wrapper
            // objects are created only as the caller enumerates them.
            var search = scope == SearchScope.Current ? SearchOption.TopDirectoryOnly : SearchOption.AllDirectories;
            return _directory.GetDirectories(filter, search)
                .Select(directory => new Directory(directory.FullName));
        }

        public IEnumerable<IFile> GetFiles(string filter, SearchScope scope)
        {
            var search = scope == SearchScope.Current ? SearchOption.TopDirectoryOnly : SearchOption.AllDirectories;
            return _directory.GetFiles(filter, search)
                .Select(file => new File(file.FullName));
        }
    }
}
