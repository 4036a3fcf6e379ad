namespace Frontend.Views
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for AlreadyInstalledView.xaml
    /// </summary>
    public partial class AlreadyInstalledView : UserControl
    {
        public AlreadyInstalledView()
        {
            InitializeComponent();
        }
    }
}
