/*
 * The path of a file; a plain string converts to it.
 */
namespace Frontend.IO
{
    public sealed class FilePath : Path
    {
        public FilePath(string path)
            : base(path)
        {
        }

        public DirectoryPath GetDirectory() => new DirectoryPath(System.IO.Path.GetDirectoryName(FullPath));

        public static implicit operator FilePath(string path) => new FilePath(path);
    }
}
