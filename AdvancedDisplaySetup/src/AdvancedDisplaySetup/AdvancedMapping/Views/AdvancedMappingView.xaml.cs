/*
 * Code-behind that starts the AdvancedMappingViewModel in its DataContext once the view has
 * loaded, and stops mapping when the close command runs. If the DataContext is null or of another
 * type, both steps are skipped without error.
 */
namespace Tobii.EyeX.AdvancedDisplaySetup.AdvancedMapping.Views
{
    using System.Windows;
    using System.Windows.Input;

    using Tobii.EyeX.AdvancedDisplaySetup.AdvancedMapping.ViewModels;

    public partial class AdvancedMappingView
    {
        public AdvancedMappingView()
        {
            this.InitializeComponent();

            this.Loaded += this.OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            var viewModel = this.DataContext as AdvancedMappingViewModel;
            if (viewModel != null)
            {
                viewModel.Run();
            }
        }

        private void OnClose(object sender, ExecutedRoutedEventArgs e)
        {
            var viewModel = this.DataContext as AdvancedMappingViewModel;
            if (viewModel != null)
            {
                viewModel.StopMapping();
            }
        }
    }
}
