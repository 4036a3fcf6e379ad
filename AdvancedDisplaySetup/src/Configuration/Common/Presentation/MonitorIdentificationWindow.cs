/*
 * Opens a borderless, topmost window sized to a large text label. A dispatcher timer closes it and
 * stops itself on its first tick.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Tobii.EyeX.Configuration.Common.Presentation
{
    /// <summary>
    /// Shows a display's number in its top left corner for a few seconds.
    /// </summary>
    public static class MonitorIdentificationWindow
    {
        private static readonly TimeSpan ShowTime = TimeSpan.FromSeconds(3);

        public static void Display(string presentationName, Rect diuBounds)
        {
            var window = new Window
            {
                WindowStyle = WindowStyle.None,
                ResizeMode = ResizeMode.NoResize,
                ShowInTaskbar = false,
                Topmost = true,
                ShowActivated = false,
                SizeToContent = SizeToContent.WidthAndHeight,
                WindowStartupLocation = WindowStartupLocation.Manual,
                Left = diuBounds.Left + 40,
                Top = diuBounds.Top + 40,
                Content = new TextBlock { Text = presentationName, FontSize = 120, Margin = new Thickness(40, 0, 40, 0) }
            };

            var timer = new DispatcherTimer { Interval = ShowTime };
            timer.Tick += (sender, e) =>
            {
                timer.Stop();
                window.Close();
            };
            // The timer ticks on the dispatcher of the calling thread, so this must run on a UI
            // thread.
            window.Show();
            timer.Start();
        }
    }
}
