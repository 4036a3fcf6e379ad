/*
 * Code-behind for a navigation control whose Next and Back command handlers move the PageFlow held
 * in its DataContext forward or back a page.
 */
namespace Tobii.EyeX.AdvancedDisplaySetup.AdvancedMapping.Controls
{
    using System.Windows.Input;

    using Tobii.EyeX.Configuration.Common;

    public partial class NavigationControl
    {
        public NavigationControl()
        {
            this.InitializeComponent();
        }

        private void OnNext(object sender, ExecutedRoutedEventArgs e)
        {
            // The as-cast gives null for any other DataContext type, so the command is then
            // ignored instead of throwing.
            var pageFlow = this.DataContext as PageFlow;
            if (pageFlow != null)
            {
                pageFlow.GoToNextPage();
            }
        }

        private void OnBack(object sender, ExecutedRoutedEventArgs e)
        {
            var pageFlow = this.DataContext as PageFlow;
            if (pageFlow != null)
            {
                pageFlow.GoToPreviousPage();
            }
        }
    }
}
