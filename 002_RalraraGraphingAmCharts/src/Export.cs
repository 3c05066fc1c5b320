/*
 * Export menu settings for the chart. Only enabled can be set by callers; the menu list and the
 * image removal flag are fixed by the constructor.
 */
using System.Collections.Generic;

namespace Ralrara.Graphing.AmCharts
{
    /// <summary>
    /// Definition of the General settings for the Export property of AmCharts.
    /// </summary>
    public class Export
    {
        /// <summary>
        /// Gets or sets whether export button is enabled.
        /// </summary>
        public bool enabled { get; set; }

        /// <summary>
        /// Gets or sets whether Image links should be forcibly removed once export menu closes. Setting to true resolves weird issues with Export Chart Patient Table print and Print Graph window.
        /// </summary>
        public bool forceRemoveImages { get; private set; }

        /// <summary>
        /// Gets or sets define which menu items should be visible on the Export menu.
        /// </summary>
        public List<bool> menu { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="Export"/> class.
        /// </summary>
        public Export()
        {
            menu = new List<bool>();
            // The private setter means this is true for every instance; only the constructor
            // assigns it.
            forceRemoveImages = true;
        }
    }
}
