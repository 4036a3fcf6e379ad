namespace Frontend.Views
{
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;

    /// <summary>
    /// Interaction logic for LicenseAgreementPageView.xaml
    /// </summary>
    public partial class LicenseAgreementPageView : UserControl
    {
        public LicenseAgreementPageView()
        {
            InitializeComponent();
        }

        internal void LoadLicense(string eulaFilePath)
        {
            TextRange textRange = new TextRange(this.EulaTextBox.Document.ContentStart, this.EulaTextBox.Document.ContentEnd);

            try
            {
                using (var rtfStream = new FileStream(eulaFilePath, FileMode.Open, FileAccess.Read))
                {
                    textRange.Load(rtfStream, DataFormats.Rtf);
                }
            }
            catch (FileNotFoundException)
            {
                // Do nothing. The standard operation in this case is to report that the license is unavailable somehow.
            }
        }
    }
}
