namespace Ralrara.Graphing.AmCharts
{
    /// <summary>
    /// Definition of the General settings for the ChartScrollbar property of AmCharts.
    /// </summary>
    public class ChartScrollbarSettings
    {
        /// <summary>
        /// Gets or sets if the chart scrollbar is enabled.
        /// </summary>
        public bool enabled { get; set; }

        /// <summary>
        /// Gets or sets where the chart scrollbar is positioned related to chart.
        /// </summary>
        public string position { get; set; }

        /// <summary>
        /// Gets or sets the current graph for which scroll bar will be created.
        /// </summary>
        public string graph { get; set; }
    }
}
