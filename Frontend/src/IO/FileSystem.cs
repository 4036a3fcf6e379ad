/*
 * Hands out File and Directory wrappers for paths on the local disk.
 */
namespace Frontend.IO
{
    public sealed class FileSystem : IFileSystem
    {
        public IFile GetFile(FilePath path) => new File(path);

        public IDirectory GetDirectory(DirectoryPath path) => new Directory(path);
    }
}
