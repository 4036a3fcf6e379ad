/*
 * Code-behind for the mapping tool side view; it only loads its XAML.
 */
namespace Tobii.EyeX.AdvancedDisplaySetup.AdvancedMapping.Views
{
    public partial class AdvancedMappingToolSideView
    {
        public AdvancedMappingToolSideView()
        {
            this.InitializeComponent();
        }
    }
}
