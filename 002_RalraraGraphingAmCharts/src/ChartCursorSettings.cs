namespace Ralrara.Graphing.AmCharts
{
    /// <summary>
    /// Definition of the General settings for the ChartCursor property of AmCharts.
    /// </summary>
    public class ChartCursorSettings
    {
        /// <summary>
        /// Gets or sets whether the cursor should show value balloons or not.
        /// </summary>
        public bool valueBalloonsEnabled { get; set; }

        /// <summary>
        /// Gets or sets whether users should be able to zoom the graph by selecting a part of it or not.
        /// </summary>
        public bool zoomable { get; set; }
    }
}
