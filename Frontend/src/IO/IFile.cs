/*
 * A file, known by its FilePath.
 */
namespace Frontend.IO
{
    public interface IFile : IFileSystemInfo
    {
        new FilePath Path { get; }
    }
}
