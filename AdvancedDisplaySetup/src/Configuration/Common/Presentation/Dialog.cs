/*
 * Shows WPF message boxes behind an interface and maps its own icon and answer enums onto the WPF
 * ones. Also posts actions to the application dispatcher and converts pixel rectangles into
 * device-independent units.
 */
using System;
using System.Windows;
using System.Windows.Media;
using Tobii.EyeX.Common;
using Tobii.EyeX.Configuration.Common.DisplayHandling;

namespace Tobii.EyeX.Configuration.Common.Presentation
{
    public enum MessageBoxIcon
    {
        Error,
        Warning
    }

    public enum MessageBoxResponse
    {
        Yes,
        No
    }

    public interface IDialog
    {
        void ShowOk(string message, string caption, string button, MessageBoxIcon icon);

        MessageBoxResponse ShowYesNoDialog(string message, string caption, MessageBoxIcon icon);
    }

    public class Dialog : IDialog
    {
        public void ShowOk(string message, string caption, string button, MessageBoxIcon icon)
        {
            MessageBox.Show(message, caption, MessageBoxButton.OK, ToImage(icon));
        }

        public MessageBoxResponse ShowYesNoDialog(string message, string caption, MessageBoxIcon icon)
        {
            // Any result other than Yes, such as closing the box, counts as No.
            return MessageBox.Show(message, caption, MessageBoxButton.YesNo, ToImage(icon)) == MessageBoxResult.Yes
                ? MessageBoxResponse.Yes
                : MessageBoxResponse.No;
        }

        private static MessageBoxImage ToImage(MessageBoxIcon icon)
        {
            // Every value other than Error maps to the warning image.
            return icon == MessageBoxIcon.Error ? MessageBoxImage.Error : MessageBoxImage.Warning;
        }
    }

    public static class CustomMessageBox
    {
        public static MessageBoxResult Show(string message, string caption, MessageBoxButton button, MessageBoxImage image)
        {
            // Owned by the main window when an application exists, so it stays on top of that
            // window; otherwise it has no owner.
            return MessageBox.Show(Application.Current == null ? null : Application.Current.MainWindow, message, caption, button, image);
        }
    }

    public class ApplicationDispatcherInvoker : IInvoker
    {
        public void BeginInvoke(Action action)
        {
            // Queued, and returns at once; Application.Current must exist.
            Application.Current.Dispatcher.BeginInvoke(action);
        }
    }

    public static class PixelRectExtensions
    {
        /// <summary>
        /// Converts screen pixels to the device-independent units of the visual's presentation source.
        /// </summary>
        public static Rect ToDiuRect(this PixelRect rect, Visual visual)
        {
            var result = rect.ToRect();
            var source = PresentationSource.FromVisual(visual);
            if (source != null && source.CompositionTarget != null)
            {
                // TransformFromDevice scales by the inverse DPI factor, so at 150 percent a 1920
                // pixel wide rectangle becomes 1280 units wide. If the visual has no presentation
                // source, the pixel values are returned unchanged.
                result.Transform(source.CompositionTarget.TransformFromDevice);
            }

            return result;
        }
    }
}
