/*
 * Holds a text label with its x position, its y position as a string, its text and its alignment.
 */
namespace Ralrara.Graphing.AmCharts
{
    /// <summary>
    /// Definition of the Label property of AmCharts.
    /// </summary>
    public class Label
    {
        public int x { get; set; }
        public string y { get; set; }
        public string text { get; set; }
        public string align { get; set; }
    }
}
