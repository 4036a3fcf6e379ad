/*
 * Named well-known Windows folders, such as program files and temporary folders.
 */
namespace Frontend.IO
{
    public enum SpecialPath
    {
        ApplicationData,
        CommonApplicationData,
        LocalApplicationData,
        ProgramFiles,
        ProgramFilesX86,
        Windows,
        LocalTemp
    }
}
