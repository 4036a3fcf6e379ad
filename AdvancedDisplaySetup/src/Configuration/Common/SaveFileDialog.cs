/*
 * Shows the standard save dialog, pre-filled from a suggested path, and returns the chosen file,
 * or an empty string when cancelled.
 */
namespace Tobii.EyeX.Configuration.Common
{
    public class SaveFileDialog : IFileDialog
    {
        public string Open(string defaultExtension, string filter, string defaultFilePath)
        {
            // Same setup as the open dialog; only the dialog type differs.
            return FileDialogHelper.GetResult(new Microsoft.Win32.SaveFileDialog
            {
                InitialDirectory = FileDialogHelper.GetDirectoryPath(defaultFilePath) ?? string.Empty,
                FileName = FileDialogHelper.GetFileName(defaultFilePath),
                DefaultExt = defaultExtension ?? string.Empty,
                Filter = filter ?? string.Empty
            });
        }
    }
}
