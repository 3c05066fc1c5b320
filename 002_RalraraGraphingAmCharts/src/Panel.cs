/*
 * One panel of a stock chart, grouping its value axes, graphs, category axis, legend and titles.
 * The constructor creates the three lists empty, so callers can add axes, graphs and titles
 * straight away. categoryAxis and stockLegend start null and are omitted from the JSON when null
 * values are ignored, as createNewGraph does.
 */
using System.Collections.Generic;

namespace Ralrara.Graphing.AmCharts
{
    /// <summary>
    /// Definition of the Panel property of AmCharts.
    /// </summary>
    public class Panel
    {
        /// <summary>
        /// Gets or sets the precision.
        /// </summary>
        public int precision { get; set; }

        /// <summary>
        /// Gets or sets the value axes available for the panel.
        /// </summary>
        public List<ValueAxis> valueAxes { get; set; }

        /// <summary>
        /// Gets or sets the stock graphs for the panel.
        /// </summary>
        public List<Graph> stockGraphs { get; set; }

        /// <summary>
        /// Gets or sets the category axis for the panel.
        /// </summary>
        public CategoryAxis categoryAxis { get; set; }

        /// <summary>
        /// Gets or sets the stock legend for the panel.
        /// </summary>
        public StockLegend stockLegend { get; set; }

        /// <summary>
        /// Gets or sets the titles for the panel.
        /// </summary>
        public List<Title> titles { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="Panel"/> class.
        /// </summary>
        public Panel()
        {
            valueAxes = new List<ValueAxis>();
            stockGraphs = new List<Graph>();
            titles = new List<Title>();
        }
    }
}
