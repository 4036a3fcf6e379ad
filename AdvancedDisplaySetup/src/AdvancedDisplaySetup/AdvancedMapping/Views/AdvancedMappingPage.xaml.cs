/*
 * Code-behind for a WPF user control, whose constructor only loads its XAML content through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace Tobii.EyeX.AdvancedDisplaySetup.AdvancedMapping.Views
{
    /// <summary>
    /// Interaction logic for AdvancedMappingPage.xaml
    /// </summary>
    public partial class AdvancedMappingPage : UserControl
    {
        public AdvancedMappingPage()
        {
            InitializeComponent();
        }
    }
}
