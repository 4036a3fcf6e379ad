/*
 * Hands out file and directory objects for given paths.
 */
namespace Frontend.IO
{
    public interface IFileSystem
    {
        IFile GetFile(FilePath path);
        IDirectory GetDirectory(DirectoryPath path);
    }
}
