/*
 * Code-behind for the mapping tool control panel; it only loads its XAML.
 */
namespace Tobii.EyeX.AdvancedDisplaySetup.AdvancedMapping.Views
{
    public partial class AdvancedMappingToolControlPanel
    {
        public AdvancedMappingToolControlPanel()
        {
            this.InitializeComponent();
        }
    }
}
