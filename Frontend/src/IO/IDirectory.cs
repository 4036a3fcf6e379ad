/*
 * A directory that can be created, deleted, and searched by filter for files or subdirectories, in
 * one level or recursively.
 */
using System.Collections.Generic;

namespace Frontend.IO
{
    public interface IDirectory : IFileSystemInfo
    {
        DirectoryPath Path { get; }

        void Create();
        void Delete(bool recursive);
        IEnumerable<IDirectory> GetDirectories(string filter, SearchScope scope);
        IEnumerable<IFile> GetFiles(string filter, SearchScope scope);
    }
}
