/*
 * Trend line settings nested in a graph, with defaults set by the constructor: a fully opaque line
 * two units thick that stays out of the legend and balloons, hides together with its graph and
 * does not extend past the data.
 */
namespace Ralrara.Graphing.AmCharts
{
    /// <summary>
    /// Definition of the BestFitLine property of AmCharts.Graph
    /// </summary>
    public class BestFitLine
    {
        /// <summary>
        /// These defaults differ from TimeWeightedAverage, which shows in the legend and balloons
        /// and stays visible when its graph is hidden.
        /// </summary>
        public BestFitLine()
        {
            lineColor = "#cc0000";
            // An alpha of 1 is fully opaque; 0 would make the line invisible.
            lineAlpha = 1;
            lineThickness = 2;
            visibleInLegend = false;
            showBalloon = false;
            hideWithParent = true;
            extend = false;
        }

        /// <summary>
        /// Gets or sets the color of the 'best fit line'.
        /// </summary>
        public string lineColor { get; set; }

        /// <summary>
        /// Gets or sets the alpha for the 'best fit line'.
        /// </summary>
        public double lineAlpha { get; set; }

        /// <summary>
        /// Gets or sets the thickness of the 'best fit line'.
        /// </summary>
        public int lineThickness { get; set; }

        /// <summary>
        /// Gets or sets whether the trend line is visible in the graph legend.
        /// </summary>
        public bool visibleInLegend { get; set; }

        /// <summary>
        /// Gets or sets whether the data balloon is displayed when the pointer is close to the trend line.
        /// </summary>
        public bool showBalloon { get; set; }

        /// <summary>
        /// Gets or sets whether the 'best fit line' is hidden along with the parent graph.
        /// </summary>
        public bool hideWithParent { get; set; }

        /// <summary>
        /// Gets or sets whether the trend lineextends to the edges of the graph area.
        /// </summary>
        public bool extend { get; set; }
    }
}
