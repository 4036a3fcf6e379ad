namespace Tobii.EyeX.Configuration.Common
{
    /// <summary>
    /// Represents model for displaying open or save file dialog.
    /// </summary>
    public interface IFileDialog
    {
        /// <summary>
        /// Displays dialog for selecting file to open.
        /// </summary>
        /// <param name="defaultExtension">Default file extension.</param>
        /// <param name="filter">Filter values that should be shown in dialog.</param>
        /// <param name="defaultFilePath">Default file path (initial directory and default filename).</param>
        /// <returns>Returns selected file name.</returns>
        string Open(string defaultExtension, string filter, string defaultFilePath);
    }
}
