/*
 * Code-behind for the monitor selection control. Its identify command asks the
 * SelectMonitorPageModel in the DataContext to show the monitor identity, passing this control,
 * and does nothing for any other DataContext.
 */
namespace Tobii.EyeX.AdvancedDisplaySetup.AdvancedMapping.Views
{
    using System.Windows.Input;

    using Tobii.EyeX.AdvancedDisplaySetup.AdvancedMapping.ViewModels;

    public sealed partial class SelectDisplayMonitorControl
    {
        public SelectDisplayMonitorControl()
        {
            this.InitializeComponent();
        }

        private void IdentifyMonitor_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var model = this.DataContext as SelectMonitorPageModel;

            if (model != null)
            {
                model.DisplayMonitorIdentity(this);
            }
        }
    }
}
