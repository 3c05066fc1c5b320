/*
 * Period selector settings whose layout values are fixed by getter-only properties: buttons at the
 * top, no date input fields and an empty periods text. The constructor adds a single MAX period
 * labelled Show All.
 */
using System.Collections.Generic;

namespace Ralrara.Graphing.AmCharts
{
    /// <summary>
    /// Definition of the PeriodSelector property of AmCharts.
    /// </summary>
    public class PeriodSelector
    {
        /// <summary>
        /// Gets whether the selector buttons are displayed on the top of the chart or at the bottom. 
        /// </summary>
        public string position { get { return "top"; } }

        /// <summary>
        /// Gets whether input fields are displayed. These fields show start and end dates of selected period.
        /// </summary>
        public bool inputFieldsEnabled { get { return false; } }

        /// <summary>
        /// Gets the text displayed at the start of amCharts.Chart.periodsText
        /// </summary>
        public string periodsText { get { return ""; } }

        /// <summary>
        /// Gets the periods.<see cref="Period"/>
        /// <seealso cref="Period"/>
        /// </summary>
        public List<Period> periods { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="PeriodSelector"/> class.
        /// </summary>
        public PeriodSelector()
        {
            // periods has a private setter, but the list itself stays open, so callers can Add
            // further periods after this default one.
            periods = new List<Period>();
            periods.Add(new Period()
            {
                period = "MAX",
                label = "Show All"
            });
        }
    }
}
