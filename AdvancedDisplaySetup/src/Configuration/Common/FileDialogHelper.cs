/*
 * Shared helpers that turn a suggested file path into a dialog's starting folder and file name,
 * and read back the chosen path.
 */
using System;
using System.IO;
using Microsoft.Win32;

namespace Tobii.EyeX.Configuration.Common
{
    internal class FileDialogHelper
    {
        /// <summary>
        /// With no path, the dialog starts in the user's documents folder (SpecialFolder.Personal).
        /// </summary>
        public static string GetDirectoryPath(string filePath)
        {
            if (!string.IsNullOrEmpty(filePath))
            {
                return Path.GetDirectoryName(filePath);
            }

            return Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        }

        public static string GetFileName(string filePath)
        {
            return !string.IsNullOrEmpty(filePath) ? Path.GetFileName(filePath) : string.Empty;
        }

        /// <summary>
        /// ShowDialog returns a nullable bool; anything but true, such as a cancel, gives an empty
        /// string.
        /// </summary>
        public static string GetResult(FileDialog dialog)
        {
            if (dialog.ShowDialog() == true)
            {
                return dialog.FileName;
            }
            return string.Empty;
        }
    }
}
