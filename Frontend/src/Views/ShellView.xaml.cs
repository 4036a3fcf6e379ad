namespace Frontend.Views
{
    using System.Windows.Controls;

    using Frontend.ViewModels;

    /// <summary>
    /// Interaction logic for ShellView.xaml
    /// </summary>
    public partial class ShellView : UserControl, IShell
    {
        public ShellView()
        {
            InitializeComponent();
        }
    }
}
