/*
 * Wraps System.IO.FileInfo behind IFile and keeps the FilePath it was built from.
 */
using System.IO;

namespace Frontend.IO
{
    internal sealed class File : IFile
    {
        private readonly FileInfo _file;

        public FilePath Path { get; }
        Path IFileSystemInfo.Path => Path;
        public bool Exists => _file.Exists;
        public bool Hidden => (_file.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden;

        public File(FilePath path)
        {
            Path = path;
            _file = new FileInfo(Path.FullPath);
        }
    }
}
