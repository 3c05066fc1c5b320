namespace Ralrara.Graphing.AmCharts
{
    /// <summary>
    /// Definition of the ChartCursor property of AmCharts.
    /// </summary>
    public class ChartCursor
    {
        /// <summary>
        /// Gets or sets the date format that is used for the category balloon.
        /// </summary>
        public string categoryBalloonDateFormat { get; set; }

        /// <summary>
        /// Gets or sets if chart cursor is enabled.
        /// </summary>
        public bool enabled { get; set; }
    }
}
