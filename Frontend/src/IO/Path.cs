/*
 * A file-system path as given, the common base of FilePath and DirectoryPath.
 */
namespace Frontend.IO
{
    public abstract class Path
    {
        protected Path(string path)
        {
            FullPath = path;
        }

        public string FullPath { get; }
    }
}
