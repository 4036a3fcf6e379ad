/*
 * The path of a directory; a plain string converts to it.
 */
namespace Frontend.IO
{
    public sealed class DirectoryPath : Path
    {
        public DirectoryPath(string path)
            : base(path)
        {
        }

        public FilePath CombineWithFilePath(string fileName) => new FilePath(System.IO.Path.Combine(FullPath, fileName));

        public static implicit operator DirectoryPath(string path) => new DirectoryPath(path);
    }
}
