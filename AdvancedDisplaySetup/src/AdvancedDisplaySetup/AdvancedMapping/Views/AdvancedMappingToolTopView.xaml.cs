/*
 * Code-behind for the mapping tool top view; it only loads its XAML.
 */
namespace Tobii.EyeX.AdvancedDisplaySetup.AdvancedMapping.Views
{
    public partial class AdvancedMappingToolTopView
    {
        public AdvancedMappingToolTopView()
        {
            this.InitializeComponent();
        }
    }
}
