/*
 * Path, existence and hidden state shared by file-system entries such as IDirectory.
 */
namespace Frontend.IO
{
    public interface IFileSystemInfo
    {
        Path Path { get; }
        bool Exists { get; }
        bool Hidden { get; }
    }
}
