/*
 * Whether a search covers one directory level or all below it.
 */
namespace Frontend.IO
{
    public enum SearchScope
    {
        Current,
        Recursive
    }
}
