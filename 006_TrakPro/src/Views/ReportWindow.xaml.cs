using System.Windows;

namespace TrakPro.Views
{
    /// <summary>
    /// Interaction logic for ReportWindow.xaml
    /// </summary>
    public partial class ReportWindow : Window
    {
        public ReportWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The path of the PDF that the report control shows.
        /// </summary>
        public string ReportLocation
        {
            get { return Report.ReportLocation; }
            set { Report.ReportLocation = value; }
        }
    }
}
