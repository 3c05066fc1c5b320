/*
 * Legend settings for the chart: whether entries take their graph's line and fill colors, the
 * legend alignment, and an integer value width.
 */
namespace Ralrara.Graphing.AmCharts
{
    /// <summary>
    /// Definition of the Legend property of AmCharts.
    /// </summary>
    public class Legend
    {
        /// <summary>
        /// Gets or sets whether it uses the line and fill colors of the related graph. If you set it to false, the legend will use the color of the label instead.
        /// </summary>
        public bool useGraphSettings { get; set; }
        public string align { get; set; }

        public int valueWidth { get; set; }
    }
}
