/*
 * Command handlers that hand a new file dialog to the AdvancedMappingToolViewModel in the
 * DataContext, so it can save or load mapping parameters. On the done command, the handler
 * computes the display area and then closes the view model. An InvalidOperationException from
 * saving or loading is caught and shown in a message box, while other exceptions propagate.
 */
namespace Tobii.EyeX.AdvancedDisplaySetup.AdvancedMapping.Views
{
    using System;
    using System.Windows.Input;

    using Tobii.EyeX.AdvancedDisplaySetup.AdvancedMapping.ViewModels;
    using Tobii.EyeX.Configuration.Common;
    using Tobii.EyeX.Configuration.Common.Presentation;

    public partial class AdvancedMappingToolControl
    {
        public AdvancedMappingToolControl()
        {
            this.InitializeComponent();
        }

        private void SaveToFile(object sender, ExecutedRoutedEventArgs e)
        {
            // The direct cast throws InvalidCastException when the DataContext is another type,
            // and the null check only covers an unset DataContext.
            var viewModel = (AdvancedMappingToolViewModel)this.DataContext;
            if (viewModel != null)
            {
                try
                {
                    viewModel.SaveParametersToFile(new SaveFileDialog());
                }
                catch (InvalidOperationException)
                {
                    CustomMessageBox.Show(
                        "Failed loading file, not a valid mapping parameter file!",
                        "Advanced Monitor Mapping",
                        System.Windows.MessageBoxButton.OK,
                        System.Windows.MessageBoxImage.Hand);
                }
            }
        }

        private void OpenFile(object sender, ExecutedRoutedEventArgs e)
        {
            var viewModel = (AdvancedMappingToolViewModel)this.DataContext;
            if (viewModel != null)
            {
                try
                {
                    // A new dialog instance is created for each command, so this handler carries
                    // no dialog state over between calls.
                    viewModel.LoadParametersFromFile(new OpenFileDialog());
                }
                catch (InvalidOperationException)
                {
                    CustomMessageBox.Show(
                        "Failed loading file, not a valid mapping parameter file!",
                        "Advanced Monitor Mapping",
                        System.Windows.MessageBoxButton.OK,
                        System.Windows.MessageBoxImage.Hand);
                }
            }
        }

        private void DoneMapping(object sender, ExecutedRoutedEventArgs e)
        {
            var viewModel = (AdvancedMappingToolViewModel)this.DataContext;
            if (viewModel != null)
            {
                viewModel.CalculateDisplayArea();
                viewModel.Close();
            }
        }
    }
}
