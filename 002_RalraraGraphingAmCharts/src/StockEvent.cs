/*
 * One chart event marker: its timestamp, event type, the graph it attaches to, its text and its
 * description.
 */
namespace Ralrara.Graphing.AmCharts
{
    /// <summary>
    /// Definition of the StockEvent property of AmCharts.
    /// </summary>
    public class StockEvent
    {
        public long date { get; set; }
        public string type { get; set; }
        public string graph { get; set; }
        public string text { get; set; }
        public string description { get; set; }
    }
}
