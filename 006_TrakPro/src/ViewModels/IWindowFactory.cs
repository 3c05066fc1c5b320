namespace TrakPro.ViewModels
{
    using Ralrara.Graphing.AmCharts;

    public interface IWindowFactory
    {
        /// <summary>
        /// Shows graph details in a new window
        /// </summary>
        /// <param name="graph">The graph to show</param>
        void CreateNewGraphWindow(AmGraph graph);

        /// <summary>
        /// Views a report in a new window
        /// </summary>
        /// <param name="report">The name of the report</param>
        void CreateNewReportWindow(string report);

        /// <summary>
        /// Creates a new report title builder in a new window
        /// </summary>
        /// <param name="viewModel">The view model to set to the data context of the window</param>
        void CreateNewReportTitleWindow(ReportTitleViewModel viewModel);
    }
}
