/*
 * Code-behind for the main window: creates the view model, makes it the data context, forwards
 * window closing to it, and keeps the graph-options and report toggles consistent when related
 * controls are clicked.
 */
using System.Windows;
using System.Windows.Controls;
using TrakPro.ViewModels;

namespace TrakPro
{
    /// <summary>
    /// Interaction logic for TrakProWindow.xaml
    /// </summary>
    public partial class TrakProWindow : Window
    {
        public TrakProWindow()
        {
            // Centers the window before it is first shown.
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            InitializeComponent();
            TrakProViewModel viewModel = new TrakProViewModel();

            this.DataContext = viewModel;
            Closing += viewModel.OnWindowClosing;
            // Cancel in the graph options closes the options panel.
            viewModel.GraphOptions.CloseAction = () => GraphOptionsToggle.IsChecked = false;
        }

        private void GraphFullscreen_Click(object sender, RoutedEventArgs e)
        {
            // Leaving full screen also closes an open options panel.
            if (GraphFullScreenToggle.IsChecked == false && GraphOptionsToggle.IsChecked == true)
            {
                GraphOptionsToggle.IsChecked = false;
            }
        }

        private void SaveGraphOptions_Click(object sender, RoutedEventArgs e)
        {
            GraphOptionsToggle.IsChecked = false;
        }

        private void MultiTestReport_Click(object sender, RoutedEventArgs e)
        {
            // Turning the multi-test report on clears the show-report-data checkbox.
            if (MultiTestReport.IsChecked == true)
            {
                ShowReportDataCheckBox.IsChecked = false;
            }
        }
    }
}
