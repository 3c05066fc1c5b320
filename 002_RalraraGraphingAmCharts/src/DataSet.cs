/*
 * Holds one data set of the chart: the time-sorted data points, the field mappings and the stock
 * events. The constructor starts all three empty, so callers can add to them without null checks.
 */
using System.Collections.Generic;

namespace Ralrara.Graphing.AmCharts
{
    /// <summary>
    /// A definition of the DataSet object used with charts.
    /// </summary>
    public class DataSet
    {
        /// <summary>
        /// Gets or sets the data set payload.  The basic data points for the chart are included here.
        /// </summary>
        public DataProviderSortedList dataProvider { get; set; }

        public string categoryField { get; set; }

        public List<FieldMappings> fieldMappings { get; set; }

        /// <summary>
        /// The events property of a data set.  Contains a list of all events to be translated on the chart when time to live is added.
        /// </summary>
        public List<StockEvent> stockEvents { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataSet"/> class.
        /// </summary>
        public DataSet()
        {
            // The sorted list keeps points in timestamp order, and that is the order they are
            // serialized in.
            dataProvider = new DataProviderSortedList();
            fieldMappings = new List<FieldMappings>();
            stockEvents = new List<StockEvent>();
        }
    }
}
