/*
 * A user control whose spinner colour is set by the SpinnerBrush dependency property.
 */
namespace Frontend.Views
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    /// <summary>
    /// Interaction logic for SpinnerView.xaml
    /// </summary>
    public partial class SpinnerView : UserControl
    {
        /// <summary>
        /// Defaults to white when no brush is set.
        /// </summary>
        public static readonly DependencyProperty SpinnerBrushProperty = DependencyProperty
            .Register("SpinnerBrush", typeof(Brush), typeof(SpinnerView), new PropertyMetadata(Brushes.White));

        public SpinnerView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// A CLR wrapper around the dependency property, so it can be bound in XAML.
        /// </summary>
        public Brush SpinnerBrush
        {
            get { return (Brush)GetValue(SpinnerBrushProperty); }
            set { SetValue(SpinnerBrushProperty, value); }
        }
    }
}
