namespace Ralrara.Graphing.AmCharts
{
    /// <summary>
    /// Definition of the General settings for the CategoryAxes property of AmCharts.
    /// </summary>
    public class CategoryAxesSettings
    {
        /// <summary>
        /// Gets or sets the allowable categegories that can be shown on the axis
        /// </summary>
        public string minPeriod { get; set; }

        /// <summary>
        /// Gets or sets the maximum series allowed to be plotted on a stock chart
        /// </summary>
        public int maxSeries { get; set; }
    }
}
