/*
 * Window that closes itself when its AdvancedMappingViewModel raises Completed, and stops mapping
 * whenever it closes. The Completed handler is attached each time the DataContext changes to such
 * a view model. It is detached in OnClosing, so the model keeps no reference to the closed window.
 */
namespace Tobii.EyeX.AdvancedDisplaySetup.AdvancedMapping.Views
{
    using System.ComponentModel;
    using System.Windows;

    using Tobii.EyeX.AdvancedDisplaySetup.AdvancedMapping.ViewModels;
    using Tobii.EyeX.Configuration.Common;

    using Tobii.EyeX.AdvancedDisplaySetup.DisplayHandling;

    public partial class AdvancedMappingWindow : Window
    {
        public AdvancedMappingWindow()
        {
            this.InitializeComponent();
            this.DataContextChanged += this.OnDataContextChanged;
            this.Closing += this.OnClosing;
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var model = this.DataContext as AdvancedMappingViewModel;
            if (model != null)
            {
                model.Completed += this.ModelOnCompleted;
            }
        }

        private void ModelOnCompleted(
            object sender, 
            GenericEventArgs<MappingResult> genericEventArgs)
        {
            this.Close();
        }

        private void OnClosing(object sender, CancelEventArgs cancelEventArgs)
        {
            var model = this.DataContext as AdvancedMappingViewModel;
            if (model != null)
            {
                model.Completed -= this.ModelOnCompleted;
                // StopMapping runs on every close, including the close started by Completed.
                model.StopMapping();
            }
        }
    }
}
