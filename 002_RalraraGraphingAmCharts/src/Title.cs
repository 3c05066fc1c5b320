namespace Ralrara.Graphing.AmCharts
{
    /// <summary>
    /// Definition of the title property of AmCharts.
    /// </summary>
    public class Title
    {
        /// <summary>
        /// Gets or sets the title text.
        /// </summary>
        public string text { get; set; }

        /// <summary>
        /// Gets or sets the font size.
        /// </summary>
        public int size { get; set; }

        /// <summary>
        /// Gets or sets whether the text will be bold or regular.
        /// </summary>
        public bool bold { get; set; }

        /// <summary>
        /// Gets or sets the text color.
        /// </summary>
        public string color { get; set; }
    }
}
