/*
 * Value axis settings that always serialize inside and showLastLabel as false, because both are
 * getter-only with fixed results.
 */
namespace Ralrara.Graphing.AmCharts
{
    /// <summary>
    /// Definition of the Value Axies settings for the ValueAxes property of AmCharts
    /// </summary>
    public class ValueAxesSettings
    {
        /// <summary>
        /// Gets whether axis titles cannot be placed inside the plot area.
        /// </summary>
        public bool inside
        {
            get
            {
                // There is no setter, so this value cannot be changed per chart.
                return false;
            }
        }

        /// <summary>
        /// Gets whether the last axis label will not be displayed.
        /// </summary>
        public bool showLastLabel
        {
            get
            {
                return false;
            }
        }
    }
}
