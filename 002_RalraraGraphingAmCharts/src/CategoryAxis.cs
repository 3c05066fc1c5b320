/*
 * Category axis settings whose title can be suppressed without losing it. The stored title is
 * kept, and the title getter returns null while hiding is on, so the null-ignoring serialization
 * in GraphUC leaves the title out of the JSON.
 */
namespace Ralrara.Graphing.AmCharts
{
    /// <summary>
    /// Definition of the CategoryAxis property of AmCharts
    /// </summary>
    public class CategoryAxis
    {
        #region Property Handling
        private string pTitle;
        /// <summary>
        /// False by default, so the title shows until HideTitles(true) is called.
        /// </summary>
        private bool hideTitles;
        #endregion

        /// <summary>
        /// Gets or sets the axis title.
        /// </summary>
        public string title
        {
            // Example: after title = "Time" and HideTitles(true), this returns null;
            // HideTitles(false) brings "Time" back.
            get { return hideTitles ? null : pTitle; }
            set { pTitle = value; }
        }

        /// <summary>
        /// Gets or sets the axis thickness.
        /// </summary>
        public int axisThickness { get; set; }

        /// <summary>
        /// Gets or sets whether the axis should format the the provided date before plotting.
        /// </summary>
        public bool parseDates { get; set; }

        /// <summary>
        /// Gets or sets sets mimum axis period which should be displayed.
        /// </summary>
        public string minPeriod { get; set; }

        /// <summary>
        /// Sets whether equally spaced instead of exact date/time intervals apply. Might be helpful when data does not have regular time intervals
        /// </summary>
        public bool equalSpacing { get; set; }

        /// <summary>
        /// Gets or sets axis grid line alpha.
        /// </summary>
        public double gridAlpha { get; set; }

        /// <summary>
        /// Hides or shows the titles
        /// </summary>
        /// <param name="hide">True meanas hide</param>
        public void HideTitles(bool hide)
        {
            hideTitles = hide;
        }
    }
}
