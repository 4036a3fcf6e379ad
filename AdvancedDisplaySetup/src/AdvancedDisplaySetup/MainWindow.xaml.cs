namespace Tobii.EyeX.AdvancedDisplaySetup
{
    /// <summary>
    ///     Interaction logic for MainWindow.xaml
    /// </summary>
	public partial class MainWindow : System.Windows.Window
    {
        public MainWindow()
        {
            this.InitializeComponent();
        }										
    }
}
