/*
 * Creates the report and report-title windows and shows each one modally, so every call blocks
 * until the user closes that dialog; the report window gets its report location before it opens.
 */
using TrakPro.Views;

namespace TrakPro.ViewModels
{
    public class WindowFactory : IWindowFactory
    {
        public void CreateNewGraphWindow(Ralrara.Graphing.AmCharts.AmGraph graph)
        {
        }

        public void CreateNewReportWindow(string report)
        {
            ReportWindow window = new ReportWindow();
            window.reportLocation = report;
            window.ShowDialog();
        }

        public void CreateNewReportTitleWindow(ReportTitleViewModel viewModel)
        {
            ReportTitleWindow window = new ReportTitleWindow(viewModel);
            window.ShowDialog();
        }
    }
}
