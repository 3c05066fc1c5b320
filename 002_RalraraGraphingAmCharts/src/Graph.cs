/*
 * Settings for one plotted series that are serialized into the chart JSON: which field and value
 * axis it uses, how its line, fill and bullets look, and optional best fit and time weighted
 * average lines. duration carries JsonIgnore, so it stays on the .NET side and never reaches the
 * page.
 */
using System;
using Newtonsoft.Json;

namespace Ralrara.Graphing.AmCharts
{
    /// <summary>
    /// Definition of a Graph property of the AmCharts.AmGraph
    /// </summary>
    public class Graph
    {
        public Graph()
        {
            // The [[annotation]] placeholder ties the label to the annotation property, which
            // DataProviderSerializer writes only when a point has one, so points without an
            // annotation get no label text.
            labelText = @"[[annotation]]";
        }

        /// <summary>
        /// Gets or sets the value axis.
        /// </summary>
        public string valueAxis { get; set; }

        /// <summary>
        /// Gets or sets the text for the graph balloon amCharts.
        /// </summary>
        public string balloonText { get; set; }

        /// <summary>
        /// Gets or sets the default color of graph (line or outline)
        /// </summary>
        public string lineColor { get; set; }

        /// <summary>
        /// Gets or sets the thickness of the graphs line.
        /// </summary>
        public int lineThickness { get; set; }

        /// <summary>
        /// Gets or sets the title of the graph.
        /// </summary>
        public string title { get; set; }

        /// <summary>
        /// Gets or sets the value field that contains data and should be scaled on value axis in the base graph.
        /// </summary>
        public string valueField { get; set; }

        /// <summary>
        /// Gets or sets the graph type.
        /// </summary>
        public string type { get; set; }

        /// <summary>
        /// Gets or sets the opacity of the underlying graph fill area.
        /// </summary>
        public double fillAlphas { get; set; }

        /// <summary>
        /// Gets or sets the type of the bullet.
        /// </summary>
        public string bullet { get; set; }

        /// <summary>
        /// Gets or sets the bullet opacity.
        /// </summary>
        public double bulletAlpha { get; set; }

        /// <summary>
        /// Gets or sets the opacity of the graph line.
        /// </summary>
        public double lineAlpha { get; set; }

        /// <summary>
        /// Gets or sets the data relating to the line of 'best fit' for the graph.<see cref="BestFitLine"/>
        /// </summary>
        /// <seealso cref="BestFitLine"/>
        public BestFitLine bestFitLine { get; set; }

        /// <summary>
        /// Gets or sets the data relating to the time weighted average line for the graph.<see cref="TimeWeightedAverage"/>
        /// </summary>
        /// <value>The twa.</value>
        public TimeWeightedAverage twa { get; set; }

        /// <summary>
        /// Gets or sets the amount of data points between displaying dates on the axis.
        /// </summary>
        [JsonIgnoreAttribute]
        public TimeSpan duration { get; set; }

        /// <summary>
        /// Gets or sets the interval.
        /// </summary>
        public int interval { get; set; }


        public string labelText { get; set; }

        public string periodValue { get; set; }

        /// <summary>
        /// Nullable so that, when null values are ignored during serialization, leaving it unset
        /// omits the property and the chart uses its own default.
        /// </summary>
        public bool? useDataSetColors { get; set; }

        /// <summary>
        /// Like the other reference properties here, it stays null unless set and is then left out
        /// of the JSON.
        /// </summary>
        public string id { get; set; }

        
    }
}
