namespace Frontend.Views
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for InstallingPageView.xaml
    /// </summary>
    public partial class InstallingPageView : UserControl
    {
        public InstallingPageView()
        {
            InitializeComponent();
        }
    }
}
