/*
 * The whole chart configuration that GraphUC serializes for the page's drawGraph. A serial chart
 * uses dataProvider, graphs, valueAxes and the axis, cursor, scrollbar, legend and label settings
 * beside them; a stock chart uses dataSets, panels and the settings classes. Every property stays
 * null until set, so the null-ignoring serialization sends only what a chart sets.
 */
using System.Collections.Generic;

namespace Ralrara.Graphing.AmCharts
{
    /// <summary>
    /// Definition of the chart configuration of AmCharts.
    /// </summary>
    public class AmGraph
    {
        /// <summary>
        /// Gets or sets the chart type: "serial" or "stock".
        /// </summary>
        public string type { get; set; }

        /// <summary>
        /// Gets or sets the theme: light, dark or chalk.
        /// </summary>
        public string theme { get; set; }

        public string style { get; set; }

        public string backgroundColor { get; set; }

        public Export export { get; set; }

        #region Serial chart
        public List<DataProvider> dataProvider { get; set; }

        public List<Graph> graphs { get; set; }

        public List<ValueAxis> valueAxes { get; set; }

        public CategoryAxis categoryAxis { get; set; }

        public List<Title> titles { get; set; }

        public ChartCursor chartCursor { get; set; }

        public ChartScrollbar chartScrollbar { get; set; }

        public Legend legend { get; set; }

        public List<Label> allLabels { get; set; }
        #endregion

        #region Stock chart
        public List<DataSet> dataSets { get; set; }

        public List<Panel> panels { get; set; }

        public CategoryAxesSettings categoryAxesSettings { get; set; }

        public ChartCursorSettings chartCursorSettings { get; set; }

        public ChartScrollbarSettings chartScrollbarSettings { get; set; }

        public LegendSettings legendSettings { get; set; }

        public PanelsSettings panelsSettings { get; set; }

        public PeriodSelector periodSelector { get; set; }

        public ValueAxesSettings valueAxesSettings { get; set; }
        #endregion
    }
}
