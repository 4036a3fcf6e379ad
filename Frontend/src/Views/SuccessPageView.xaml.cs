namespace Frontend.Views
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for SuccessPageView.xaml
    /// </summary>
    public partial class SuccessPageView : UserControl
    {
        public SuccessPageView()
        {
            InitializeComponent();
        }
    }
}
