/*
 * Code-behind for the mapping tool front view; it only loads its XAML.
 */
namespace Tobii.EyeX.AdvancedDisplaySetup.AdvancedMapping.Views
{
    public partial class AdvancedMappingToolFrontView
    {
        public AdvancedMappingToolFrontView()
        {
            this.InitializeComponent();
        }
    }
}
