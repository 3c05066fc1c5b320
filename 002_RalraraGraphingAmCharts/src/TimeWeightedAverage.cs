/*
 * Settings for a time weighted average line nested in a graph, with constructor defaults: two
 * units thick, shown in the legend and with balloons, kept visible when its graph is hidden, and
 * not extended to the plot edges.
 */
namespace Ralrara.Graphing.AmCharts
{
    /// <summary>
    /// Definition of the timeWeightedAverage property nested within the amCharts graph.
    /// </summary>
    public class TimeWeightedAverage
    {
        /// <summary>
        /// Unlike BestFitLine, this class defines no line color or alpha, so none is sent for this
        /// line.
        /// </summary>
        public TimeWeightedAverage()
        {
            lineThickness = 2;
            visibleInLegend = true;
            showBalloon = true;
            hideWithParent = false;
            extend = false;
        }

        /// <summary>
        /// Gets or sets the thickness of the graphs line.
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
        /// Gets or sets whether the line is hidden along with the parent graph.
        /// </summary>
        public bool hideWithParent { get; set; }

        /// <summary>
        /// Gets or sets whether the trend lineextends to the edges of the graph area.
        /// </summary>
        public bool extend { get; set; }
    }
}
