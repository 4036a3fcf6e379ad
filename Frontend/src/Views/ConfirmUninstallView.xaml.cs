namespace Frontend.Views
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for ConfirmUninstallView.xaml
    /// </summary>
    public partial class ConfirmUninstallView : UserControl
    {
        public ConfirmUninstallView()
        {
            InitializeComponent();
        }
    }
}
