/*
 * Creates the report and report-title windows and shows each one modally, so every call blocks
 * until the user closes that dialog; the report window gets its report location before it opens.
 * A graph window opens beside the main window, not modally.
 */
using TrakPro.Views;

namespace TrakPro.ViewModels
{
    public class WindowFactory : IWindowFactory
    {
        public void CreateNewGraphWindow(Ralrara.Graphing.AmCharts.AmGraph graph)
        {
            GraphWindow window = new GraphWindow(graph);
            window.Show();
        }

        public void CreateNewReportWindow(string report)
        {
            ReportWindow window = new ReportWindow();
            window.ReportLocation = report;
            window.ShowDialog();
        }

        public void CreateNewReportTitleWindow(ReportTitleViewModel viewModel)
        {
            ReportTitleWindow window = new ReportTitleWindow(viewModel);
            window.ShowDialog();
        }
    }
}
