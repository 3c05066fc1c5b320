/*
 * Panel layout settings: left, right and top margins in pixels, plus a recalculateToPercents value
 * that a getter-only property fixes to "never".
 */
namespace Ralrara.Graphing.AmCharts
{
    /// <summary>
    /// Definition of the Panels settings for the Panels property of AmCharts.
    /// </summary>
    public class PanelsSettings
    {
        /// <summary>
        /// Gets whether percentage are calculated relative to the lowest value.
        /// </summary>
        public string recalculateToPercents
        {
            get
            {
                // Getter-only, so every serialized instance carries "never" and callers cannot
                // change it.
                return "never";
            }
        }

        /// <summary>
        /// Gets or sets the space between left border of div and a panel in pixels.
        /// </summary>
        public int marginLeft { get; set; }

        /// <summary>
        /// Gets or sets the space between right border of div and a panel in pixels.
        /// </summary>
        public int marginRight { get; set; }

        /// <summary>
        /// Gets or sets the space between top border of div and a panel in pixels.
        /// </summary>
        public int marginTop { get; set; }
    }
}
