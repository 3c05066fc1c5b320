/*
 * A serializable bundle of chart appearance choices: plot type and transparency, titles with their
 * colors and font sizes, grid line settings for both axes, and value axis scaling.
 */
using System;

namespace Ralrara.Graphing.AmCharts
{
    [Serializable]
    public class GraphStyle
    {
        /// <summary>
        /// Parameterless, so every property stays at its default until it is set.
        /// </summary>
        public GraphStyle()
        {

        }

        public string StyleName { get; set; }

        //Chart Configuration
        public string Theme { get; set; }
        public string BackgroundColor { get; set; }
        public string PlotType { get; set; }
        public double PlotFillAlpha { get; set; }
        public double PlotBulletAlpha { get; set; }
        public double PlotLineAlpha { get; set; }
        public bool PlotBestFitLine { get; set; }
        public string Title { get; set; }
        public string TitleColor { get; set; }
        public int TitleFont { get; set; }
        public string Subtitle { get; set; }
        public string SubtitleColor { get; set; }
        public int SubtitleFont { get; set; }

        

        //X-Axis Configuration
        public double xAxisGridLines { get; set; }

        //Y-Axis Configuration
        public bool IsLogarithmic { get; set; }
        public bool IsManualScaling { get; set; }
        /// <summary>
        /// Nullable, so a style can leave the upper and lower limits unset instead of holding zero.
        /// </summary>
        public double? Maximum { get; set; }
        public double? Minimum { get; set; }
        public double yAxisGridLines { get; set; }
    }
}
