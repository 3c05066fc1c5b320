/*
 * Only switches the stock legend on or off.
 */
namespace Ralrara.Graphing.AmCharts
{
    /// <summary>
    /// Definitino of the stockLegend property of AmCharts.
    /// </summary>
    public class StockLegend
    {
        public bool enabled { get; set; }
    }
}
