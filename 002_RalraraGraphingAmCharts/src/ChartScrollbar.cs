namespace Ralrara.Graphing.AmCharts
{
    /// <summary>
    /// Definition of the ChartScrollbar property of the AmCharts.
    /// </summary>
    public class ChartScrollbar
    {
        /// <summary>
        /// Gets or sets if chart scrollbar is auto hiding.
        /// </summary>
        public bool autoHide { get; set; }
    }
}
