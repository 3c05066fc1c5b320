/*
 * Tests the graph options model against an amCharts stock chart description. It reads theme,
 * titles, grid lines, plot types and axis scaling out of an AmGraph, writes the edited options
 * back when Apply or OK runs, and reads them again to get the applied values. StockGraph builds
 * one panel with two titles, three value axes and seven stock graphs, one per plot style, so each
 * flag combination is read. Other tests cover Cancel through CloseAction, the chart language menu
 * on TrakProViewModel and how selecting a test enables its MC and RC graphs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ralrara.Data;
using Ralrara.Graphing.AmCharts;
using TrakPro.ViewModels;
using Xunit;

namespace TrakPro.Tests
{
    public class GraphOptionsTests
    {
        static Graph Plot(string title, string type, double fill, double bullet, double line, double minutes = 60)
        {
            return new Graph { title = title, type = type, fillAlphas = fill, bulletAlpha = bullet, lineAlpha = line, duration = TimeSpan.FromMinutes(minutes) };
        }

        static AmGraph StockGraph()
        {
            // Category axis grid alpha 0.15 reads as X grid lines on; the first value axis's grid
            // alpha of 0 reads as Y grid lines off.
            Panel panel = new Panel { categoryAxis = new CategoryAxis { gridAlpha = 0.15 } };
            // The options report these #RRGGBB colours with an FF alpha prefix, e.g. #336699 as
            // #FF336699.
            panel.titles.Add(new Title { text = "Survey", color = "#336699", size = 18 });
            panel.titles.Add(new Title { text = "Hall B", color = "#112233", size = 10 });
            // Axis 0 has no limits and reads as automatic scaling. Axis 1 has only a minimum and
            // axis 2 has both; each of these reads as manual.
            panel.valueAxes.Add(new ValueAxis { title = "ppm", gridAlpha = 0 });
            panel.valueAxes.Add(new ValueAxis { title = "deg C", minimum = 0 });
            panel.valueAxes.Add(new ValueAxis { title = "%rh", minimum = 10, maximum = 90 });
            panel.stockGraphs.Add(Plot("Bar", "column", 0, 0, 0));
            // Durations of 60, 15 and 14.9 minutes give TwaEnabled true, true and false, so 15
            // minutes is enough and 14.9 is not.
            panel.stockGraphs.Add(Plot("Line", "line", 0, 0, 1, 15));
            panel.stockGraphs.Add(Plot("Area", "line", 0.25, 0, 1, 14.9));
            panel.stockGraphs.Add(Plot("Points", "line", 0, 1, 0));
            panel.stockGraphs.Add(Plot("Points + Line", "line", 0, 1, 1));
            panel.stockGraphs.Add(Plot("Points + Spline", "smoothedLine", 0, 1, 1));
            panel.stockGraphs.Add(Plot("Spline", "smoothedLine", 0, 0, 1));
            // A best-fit line on the bar graph and a TWA on the line graph give the single true in
            // the BestFitLine and TWA asserts.
            panel.stockGraphs[0].bestFitLine = new BestFitLine();
            panel.stockGraphs[1].twa = new TimeWeightedAverage();
            return new AmGraph { type = "stock", theme = "dark", panels = new List<Panel> { panel } };
        }

        static string Flags(ChannelPlotTypes p)
        {
            // Renders the seven type flags as 0 or 1 in the order Area, Bar, Line, Points,
            // PointsLine, PointsSpline, Spline; each expected string has a single 1.
            return string.Join(" ", new[] { p.TypeIsArea, p.TypeIsBar, p.TypeIsLine, p.TypeIsPoints, p.TypeIsPointsLine, p.TypeIsPointsSpline, p.TypeIsSpline }.Select(f => f ? 1 : 0));
        }

        [Fact]
        public void Options_read_theme_titles_plot_types_lines_and_scaling_from_the_graph()
        {
            TrakProViewModel main = new TrakProViewModel();
            main.Graph = StockGraph();
            GraphOptionsViewModel options = main.GraphOptions;

            // The chart's lower-case theme "dark" reads back capitalised as "Dark".
            Assert.Equal("Dark", options.Theme);
            Assert.Equal(new object[] { "Survey", "#FF336699", 18, "Hall B", "#FF112233", 10 },
                new object[] { options.Title, options.TitleColor, options.TitleFont, options.Subtitle, options.SubtitleColor, options.SubtitleFont });
            Assert.True(options.XAxisGridLines);
            Assert.False(options.YAxisGridLines);

            Assert.Equal(new[] { "Bar", "Line", "Area", "Points", "Points + Line", "Points + Spline", "Spline" }, options.PlotTypes.Select(p => p.Value));
            Assert.Equal(new[] { "0 1 0 0 0 0 0", "0 0 1 0 0 0 0", "1 0 0 0 0 0 0", "0 0 0 1 0 0 0", "0 0 0 0 1 0 0", "0 0 0 0 0 1 0", "0 0 0 0 0 0 1" }, options.PlotTypes.Select(Flags));
            Assert.Equal(new[] { true, false, false }, options.PlotTypes.Take(3).Select(p => p.BestFitLine));
            Assert.Equal(new[] { false, true, false }, options.PlotTypes.Take(3).Select(p => p.TWA));
            Assert.Equal(new[] { true, true, false }, options.PlotTypes.Take(3).Select(p => p.TwaEnabled));

            Assert.Equal(new[] { false, true, true }, options.AxisTypes.Select(a => a.IsManualScaling));
            Assert.Equal(new[] { true, false, false }, options.AxisTypes.Select(a => a.IsAutomaticScaling));
            // An axis with no maximum reports 0 as its high value, and an axis with no minimum
            // reports 0 as its low value.
            Assert.Equal(new[] { 0.0, 0, 90 }, options.AxisTypes.Select(a => a.HighScaleValue));
            Assert.Equal(new[] { 0.0, 0, 10 }, options.AxisTypes.Select(a => a.LowScaleValue));
        }

        [Fact]
        public void Applying_writes_the_options_back_redraws_the_chart_and_reads_back_the_same()
        {
            TrakProViewModel main = new TrakProViewModel();
            AmGraph graph = StockGraph();
            main.Graph = graph;
            GraphOptionsViewModel options = main.GraphOptions;
            List<string> changes = new List<string>();
            // Logs each property change together with whether Graph was null at that moment, to
            // show how applying redraws the chart.
            main.PropertyChanged += (s, e) => changes.Add(e.PropertyName + ":" + (main.Graph == null ? "null" : "graph"));

            // "Chalk" is written as lower-case "chalk", with a #282828 background and an empty
            // style.
            options.Theme = "Chalk";
            // A #AARRGGBB colour is written to the chart as #RRGGBB, and the alpha byte is
            // dropped.
            options.TitleColor = "#80AABBCC";
            // An empty subtitle removes the second title, leaving a single title that the asserts
            // also find bold.
            options.Subtitle = "";
            options.XAxisGridLines = false;
            options.YAxisGridLines = true;
            AxisTypes ppm = options.AxisTypes[0];
            // On a logarithmic axis with manual scaling, the low value of 0 is written as minimum
            // 0.001. The same 0.001 goes to treatZeroAs, and strictMinMax is set.
            ppm.IsLogarithmic = true;
            ppm.IsManualScaling = true;
            ppm.HighScaleValue = 1000;
            // Switching axis 2 back to automatic clears both of its limits.
            options.AxisTypes[2].IsManualScaling = false;
            // Turning the bar graph into points rewrites it as type "line" with bullet alpha 1 and
            // fill and line alpha 0.
            options.PlotTypes[0].TypeIsBar = false;
            options.PlotTypes[0].TypeIsPoints = true;
            options.PlotTypes[0].BestFitLine = false;
            options.PlotTypes[0].TWA = true;
            options.PlotTypes[6].BestFitLine = true;
            // Apply sets Graph to null and then back to the same AmGraph object. This raises the
            // two logged changes, which is how the chart gets redrawn.
            options.ApplyGraphOptionsCommand.Execute(null);

            Panel panel = graph.panels[0];
            Assert.Equal(new[] { "Graph:null", "Graph:graph" }, changes);
            Assert.Same(graph, main.Graph);
            Assert.Equal(new[] { "chalk", "#282828", "" }, new[] { graph.theme, graph.backgroundColor, graph.style });
            Assert.Single(panel.titles);
            Assert.Equal("#AABBCC", panel.titles[0].color);
            Assert.True(panel.titles[0].bold);
            Assert.Equal(0, panel.categoryAxis.gridAlpha);
            // Y grid lines on gives every value axis gridAlpha 0.15; X grid lines off gives the
            // category axis 0.
            Assert.All(panel.valueAxes, a => Assert.Equal(0.15, a.gridAlpha));
            ValueAxis log = panel.valueAxes[0];
            Assert.Equal(new double?[] { 0.001, 1000, 0.001 }, new[] { log.minimum, log.maximum, log.treatZeroAs });
            Assert.True(log.strictMinMax);
            Assert.Null(panel.valueAxes[1].treatZeroAs);
            Assert.Null(panel.valueAxes[2].maximum);
            Assert.Null(panel.valueAxes[2].minimum);
            Graph points = panel.stockGraphs[0];
            Assert.Equal(new object[] { "line", 0.0, 1.0, 0.0 }, new object[] { points.type, points.fillAlphas, points.bulletAlpha, points.lineAlpha });
            Assert.Null(points.bestFitLine);
            Assert.NotNull(points.twa);
            Assert.NotNull(panel.stockGraphs[6].bestFitLine);
            Assert.Equal(new object[] { "smoothedLine", 0.0, 0.0, 1.0 }, new object[] { panel.stockGraphs[6].type, panel.stockGraphs[6].fillAlphas, panel.stockGraphs[6].bulletAlpha, panel.stockGraphs[6].lineAlpha });

            // The chart's new reading gives the options that were applied.
            GraphOptionsViewModel reread = main.GraphOptions;
            Assert.Equal(new object[] { "Chalk", "#FFAABBCC", "", false, true }, new object[] { reread.Theme, reread.TitleColor, reread.Subtitle, reread.XAxisGridLines, reread.YAxisGridLines });
            Assert.Equal(new[] { "Points", "Line", "Area", "Points", "Points + Line", "Points + Spline", "Spline" }, reread.PlotTypes.Select(p => p.Value));
            // Reading the applied chart gives axis 2 automatic scaling with both limits 0, and the
            // log axis 0.001 to 1000.
            Assert.Equal(new[] { true, true, false }, reread.AxisTypes.Select(a => a.IsManualScaling));
            Assert.Equal(new[] { 1000.0, 0, 0 }, reread.AxisTypes.Select(a => a.HighScaleValue));
            Assert.Equal(new[] { 0.001, 0, 0 }, reread.AxisTypes.Select(a => a.LowScaleValue));

            // Applied again unchanged, the graph keeps its limits.
            reread.OkGraphOptionsCommand.Execute(null);
            // Pressing OK with unchanged options keeps the log axis at 0.001 to 1000. The axis
            // that had only a minimum now gets both limits set to 0, because its reported high
            // value of 0 is written back as a maximum.
            Assert.Equal(new double?[] { 0.001, 1000 }, new[] { log.minimum, log.maximum });
            Assert.Equal(new double?[] { 0, 0 }, new[] { panel.valueAxes[1].minimum, panel.valueAxes[1].maximum });
        }

        [Fact]
        public void Options_made_from_a_graph_alone_write_it_back_on_ok_and_apply()
        {
            AmGraph graph = StockGraph();
            // Options can be built from an AmGraph without the main view model; OK and Apply both
            // write into that graph.
            GraphOptionsViewModel options = new GraphOptionsViewModel(graph);
            options.Theme = "Light";
            options.OkGraphOptionsCommand.Execute(null);
            Assert.Equal("light", graph.theme);
            options.Title = "Yard";
            options.ApplyGraphOptionsCommand.Execute(null);
            Assert.Equal("Yard", graph.panels[0].titles[0].text);
        }

        [Fact]
        public void Cancel_closes_the_options_through_the_view()
        {
            TrakProViewModel main = new TrakProViewModel();
            bool closed = false;
            // Cancel calls CloseAction, which the view supplies; here it is replaced by a flag.
            main.GraphOptions.CloseAction = () => closed = true;
            main.GraphOptions.CancelGraphOptionsCommand.Execute(null);
            Assert.True(closed);
        }

        [Fact]
        public void Checking_a_language_unchecks_the_others_and_sets_the_chart_language()
        {
            TrakProViewModel main = new TrakProViewModel();
            // English is checked first and gives the chart language code "en".
            Assert.Equal("en", main.GraphLanguage);
            Assert.Equal(new[] { "English", "Deutsch", "Español", "Français" }, main.Languages.Select(l => l.LanguageName));

            // Checking a language sets GraphLanguage to its code (Français gives "fr", Deutsch
            // gives "de") and clears the other checks.
            main.Languages[3].IsChecked = true;
            Assert.Equal("fr", main.GraphLanguage);
            main.Languages[1].IsChecked = true;
            Assert.Equal("de", main.GraphLanguage);
            Assert.Equal(new[] { false, true, false, false }, main.Languages.Select(l => l.IsChecked));
        }

        [Fact]
        public void Selecting_a_test_turns_on_the_graphs_of_its_active_cal_factors_and_deselecting_turns_both_off()
        {
            // Only the secondary flag is set here. Selecting still enables both graphs, so the
            // main cal factor counts as active without being set.
            TestDataRecord record = new TestDataRecord { SecondaryCalFactorActive = true };
            TestViewModel test = new TestViewModel(record, false);
            test.IsSelected = true;
            Assert.True(record.EnableMCGraph && record.EnableRCGraph);

            // A manual MC deselection survives selecting the test again, while RC stays on.
            test.IsSelectedMC = false;
            test.IsSelected = true;
            Assert.False(test.IsSelectedMC);
            Assert.True(test.IsSelectedRC);

            // Deselecting the test turns both graphs off on the record itself.
            test.IsSelected = false;
            Assert.False(record.EnableMCGraph || record.EnableRCGraph);

            // With the main cal factor inactive, selecting the test again turns on only RC.
            record.MainCalFactorActive = false;
            test.IsSelected = true;
            Assert.Equal(new[] { false, true }, new[] { test.IsSelectedMC, test.IsSelectedRC });
        }
    }
}
