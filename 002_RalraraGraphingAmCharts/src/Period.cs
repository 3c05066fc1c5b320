namespace Ralrara.Graphing.AmCharts
{
    /// <summary>
    /// Definition of the Period property of Periods.
    /// </summary>
    public class Period
    {
        /// <summary>
        /// Gets or sets the period options.  Possible values: MM, DD, WEEKS, MONTHS, YEARS, YTD,and MAX.
        /// </summary>
        /// <remarks>
        /// If you set value to "YTD", it will zoom the chart to the beginning of the current year. 
        /// If you set it to "MAX" it will zoom chart to the maximum zoom (maxZoomFactor) and if this is not set, to the full range of chart. 
        /// If you omit this setting, the button will have no functionality.
        /// </remarks>
        public string period { get; set; }

        /// <summary>
        /// Gets or sets the button label.
        /// </summary>
        public string label { get; set; }
    }
}
