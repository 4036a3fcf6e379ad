namespace Frontend.Views
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for ErrorPageView.xaml
    /// </summary>
    public partial class ErrorPageView : UserControl
    {
        public ErrorPageView()
        {
            InitializeComponent();
        }
    }
}
