/*
 * Settings for one value axis: identity, color, position and offset, thickness, grid alpha, scale
 * limits and logarithmic scaling. The title works as in CategoryAxis: HideTitles makes the getter
 * return null while the stored text is kept, so null-ignoring serialization drops the title
 * without clearing it.
 */
namespace Ralrara.Graphing.AmCharts
{
    /// <summary>
    /// Definition of the ValueAxis property of AmCharts.
    /// </summary>
    public class ValueAxis
    {
        #region Property Handling
        /// <summary>
        /// Backing field for title, kept whether or not titles are hidden.
        /// </summary>
        private string pTitle;
        /// <summary>
        /// Defaults to false, so the title shows until HideTitles(true) is called.
        /// </summary>
        private bool hideTitles;
        #endregion

        /// <summary>
        /// Gets or sets the axis title.
        /// </summary>
        public string title
        {
            // Example: title = "Temperature" followed by HideTitles(true) gives null here;
            // HideTitles(false) returns "Temperature" again.
            get { return hideTitles ? null : pTitle; }
            set { pTitle = value; }
        }

        /// <summary>
        /// Gets or sets the value axis ID.
        /// </summary>
        public string id { get; set; }

        /// <summary>
        /// Gets or sets the axis color.
        /// </summary>
        public string axisColor { get; set; }

        /// <summary>
        /// Gets or sets the axis offset.
        /// </summary>
        public int offset { get; set; }

        /// <summary>
        /// Gets or sets the axis thickness.
        /// </summary>
        public int axisThickness { get; set; }

        /// <summary>
        /// Gets or sets the axis grid line alpha.
        /// </summary>
        public double gridAlpha { get; set; }

        /// <summary>
        /// Gets or sets the axis position.
        /// </summary>
        public string position { get; set; }

        /// <summary>
        /// Gets or sets whether the axis should offset its starting postion if the label is too long or exceeds the axis thicknes.
        /// </summary>
        public bool autoOffset { get; set; }

        /// <summary>
        /// Gets or sets the maximum value scale should have.
        /// </summary>
        public double? maximum { get; set; }

        /// <summary>
        /// Gets or sets the minimum value scale should have.
        /// </summary>
        public double? minimum { get; set; }

        /// <summary>
        /// Gets or sets the use of logarithmic axis.
        /// </summary>
        public bool logarithmic { get; set; }

        /// <summary>
        /// Gets or sets the value used in place of 0 on the value axis.
        /// </summary>
        public double? treatZeroAs { get; set; }

        /// <summary>
        /// Gets or sets whether axis should strictly use minimum and maximum to determine grid. If set to false, min or max values can be exceeded.
        /// </summary>
        public bool strictMinMax { get; set; }

        /// <summary>
        /// Hides or shows the titles
        /// </summary>
        /// <param name="hide">True means hide</param>
        public void HideTitles(bool hide)
        {
            // Only the getter is affected; setting title while it is hidden still stores the new
            // text, which shows once hiding is turned off.
            hideTitles = hide;
        }

    }
}
