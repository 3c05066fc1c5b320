namespace Ralrara.Graphing.AmCharts
{
    /// <summary>
    /// Definition of the Legend settings for the Legend property of AmCharts.
    /// </summary>
    public class LegendSettings
    {
        /// <summary>
        /// Gets or sets the position of the legend.
        /// </summary>
        public string position { get; set; }

        /// <summary>
        /// Gets or sets the legend alignment.
        /// </summary>
        public string align { get; set; }
    }
}
