/*
 * Edits the display options of one chart model. It reads the theme, titles, gridlines, each value
 * axis's scaling and each series' plot style from the graph into bindable properties. When the
 * user applies or confirms, it writes the edited values back into the same graph object. Reading
 * and writing mirror each other: InitializeStockOptions decodes each series' type and alphas into
 * one plot-style flag, and UpdateGraphStockOptions encodes that flag back, matching axes and
 * series by title. Both paths work on the first panel only. A graph must be set, by the graph
 * constructor or Reinitialize, before options are read or applied, and after every apply
 * TrakProViewModel.UpdateGraphOptions is called.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Ralrara.Graphing.AmCharts;
using RalraraWPF;


namespace TrakPro.ViewModels
{
    /// <summary>
    /// Every property setter raises PropertyChanged through OnPropertyChanged, even when the new
    /// value equals the old one.
    /// </summary>
    public class GraphOptionsViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// The chart model being edited; apply changes this object in place and clones nothing.
        /// </summary>
        private AmGraph Graph;
        /// <summary>
        /// Owner whose UpdateGraphOptions runs after each Ok or Apply; only the TrakProViewModel
        /// constructor assigns it.
        /// </summary>
        private TrakProViewModel _tpvm;

        private string theme;
        /// <summary>
        /// Nullable selection indexes for the plot and axis rows; the TrakProViewModel constructor
        /// starts both at -1, the usual no-selection value for WPF selectors.
        /// </summary>
        private int? selectedPlotTypeIndex;
        private int? selectedAxisTypeIndex;


//____________________________________________________________________________
// PROPERTIES

        private List<AxisTypes> axisTypes;
        /// <summary>
        /// One entry per value axis of the first panel, in axis order. Apply finds each axis again
        /// by AxisName, so these names must stay equal to the axis titles.
        /// </summary>
        public List<AxisTypes> AxisTypes
        {
            get { return axisTypes; }
            set { axisTypes = value; OnPropertyChanged("AxisTypes"); }
        }    
        private List<ChannelPlotTypes> plotTypes;
        /// <summary>
        /// One entry per series, matched back to its series by ChannelName on apply. The setter
        /// swaps the whole list and raises one change, because a List gives no per-item
        /// notifications.
        /// </summary>
        public List<ChannelPlotTypes> PlotTypes
        {
            get { return plotTypes; }
            set { plotTypes = value; OnPropertyChanged("PlotTypes"); }
        }

        /// <summary>
        /// Holds the display name Light, Dark or Chalk, while the graph stores the lower-case form.
        /// Apply treats any other value, null included, as Light.
        /// </summary>
        public string Theme
        {
            get { return theme; }
            set { theme = value; OnPropertyChanged("Theme"); }
        }

        public int? SelectedPlotTypeIndex
        {
            get { return selectedPlotTypeIndex; }
            set { selectedPlotTypeIndex = value; OnPropertyChanged("SelectedPlotTypeIndex"); }
        }

        public int? SelectedAxisTypeIndex
        {
            get { return selectedAxisTypeIndex; }
            set { selectedAxisTypeIndex = value; OnPropertyChanged("SelectedAxisTypeIndex"); }
        }

        private string title;
        public string Title
        {
            get { return title; }
            set { title = value; OnPropertyChanged("Title"); }
        }

        private string titleColor;
        /// <summary>
        /// Color string with the alpha pair first, as #AARRGGBB. Apply strips the two characters
        /// after the '#', so any alpha picked here is dropped: #80336699 is written as #336699.
        /// </summary>
        public string TitleColor
        {
            get { return titleColor; }
            set { titleColor = value; OnPropertyChanged("TitleColor"); }
        }

        private int titleFont;
        /// <summary>
        /// Point size in the range offered by AvailableFonts, 6 to 30; it becomes 16 when the graph
        /// has no title.
        /// </summary>
        public int TitleFont
        {
            get { return titleFont; }
            set { titleFont = value; OnPropertyChanged("TitleFont"); }
        }

        private string subtitle;
        public string Subtitle
        {
            get { return subtitle; }
            set { subtitle = value; OnPropertyChanged("Subtitle"); }
        }

        private string subtitleColor;
        public string SubtitleColor
        {
            get { return subtitleColor; }
            set { subtitleColor = value; OnPropertyChanged("SubtitleColor"); }
        }

        private int subtitleFont;
        public int SubtitleFont
        {
            get { return subtitleFont; }
            set { subtitleFont = value; OnPropertyChanged("SubtitleFont"); }
        }
        private bool xAxisGridLines ;
        /// <summary>
        /// Apply writes a grid alpha of 0.15 when this is set and 0 when it is cleared; reading
        /// counts any alpha above 0 as set.
        /// </summary>
        public bool XAxisGridLines
        {
            get { return xAxisGridLines; }
            set { xAxisGridLines = value; OnPropertyChanged("XAxisGridLines"); }
        }
        private bool yAxisGridLines ;
        public bool YAxisGridLines
        {
            get { return yAxisGridLines; }
            set { yAxisGridLines = value; OnPropertyChanged("YAxisGridLines"); }
        }

        private ObservableCollection<string> availableThemes;
        /// <summary>
        /// Built on first read and then kept. Dark and Chalk must match the strings the update
        /// methods compare Theme against, and anything else falls to Light.
        /// </summary>
        public ObservableCollection<string> AvailableThemes
        {
            get
            {
                if (availableThemes == null)
                {
                    availableThemes = new ObservableCollection<string>();
                    availableThemes.Add("Light");
                    availableThemes.Add("Dark");
                    availableThemes.Add("Chalk");
                }

                return availableThemes;
            }
            
        }

        private ObservableCollection<int> availableFonts;
        /// <summary>
        /// Filled once with the whole sizes 6 through 30 inclusive, 25 entries in all.
        /// </summary>
        public ObservableCollection<int> AvailableFonts
        {
            get
            {
                if (availableFonts == null)
                {
                    availableFonts = new ObservableCollection<int>();
                    for (int i = 6; i <= 30; i++)
                    {
                        availableFonts.Add(i);
                    }
                }
                return availableFonts;
            }
        }

        private ObservableCollection<string> availablePlotTypes;
        /// <summary>
        /// These seven names are the same strings the decoding step writes into
        /// ChannelPlotTypes.Value, so a decoded Value always equals one of these entries.
        /// </summary>
        public ObservableCollection<string> AvailablePlotTypes
        {
            get
            {
                if (availablePlotTypes == null)
                {
                    availablePlotTypes = new ObservableCollection<string>();
                    availablePlotTypes.Add("Area");
                    availablePlotTypes.Add("Bar");
                    availablePlotTypes.Add("Line");
                    availablePlotTypes.Add("Points");
                    availablePlotTypes.Add("Points + Line");
                    availablePlotTypes.Add("Points + Spline");
                    availablePlotTypes.Add("Spline");
                }
                return availablePlotTypes;
            }
        }



//____________________________________________________________________________
// COMMANDS

        public ICommand ApplyGraphOptionsCommand { get; set; }
        public ICommand CancelGraphOptionsCommand { get; set; }
        public ICommand OkGraphOptionsCommand { get; set; }


        /// <summary>
        /// Set by the view to close the window. CancelOptions invokes it without a null test, so it
        /// must be assigned before Cancel can run.
        /// </summary>
        public Action CloseAction { get; set; }


//____________________________________________________________________________
// CONSTRUCTOR
        public GraphOptionsViewModel(TrakProViewModel tpvm)
        {
            // Ok and Apply run the same work; only Cancel differs.
            ApplyGraphOptionsCommand = new RelayCommand(ApplyOptions);
            CancelGraphOptionsCommand = new RelayCommand(CancelOptions);
            OkGraphOptionsCommand = new RelayCommand(OkOptions);

            // -1 selects no row in either list before any graph is loaded.
            SelectedAxisTypeIndex = -1;
            SelectedPlotTypeIndex = -1;
            _tpvm = tpvm;
            // No graph yet. Reinitialize must supply one before options are read or applied, since
            // both paths dereference Graph.
            Graph = null;
        }

        /// <summary>
        /// Reads every option from the given graph at once; the selection indexes keep their
        /// default null here.
        /// </summary>
        public GraphOptionsViewModel(AmGraph graph)
        {
            ApplyGraphOptionsCommand = new RelayCommand(ApplyOptions);
            CancelGraphOptionsCommand = new RelayCommand(CancelOptions);
            OkGraphOptionsCommand = new RelayCommand(OkOptions);

            Graph = graph;
            InitializeOptions();
        }





        /// <summary>
        /// Points the dialog at another graph and rereads every option. A null graph is ignored, so
        /// the previous graph and values stay in place.
        /// </summary>
        public void Reinitialize(AmGraph graph)
        {
            if (graph == null)
            {
                return;
            }
            
            Graph = graph;

            //lists do not clear properly when instantiated
            //instead clear first and then reinitialize them.
            if (PlotTypes != null)
            {
                // Empties the old lists in place, so any holder of the old instances sees them
                // empty, and InitializeOptions then assigns fresh lists. If the new graph has no
                // panels, initialization stops early and these emptied lists remain.
                PlotTypes.Clear();
            }

            if (AxisTypes != null)
            {
                AxisTypes.Clear();
            }
            
            InitializeOptions();
        }


        //____________________________________________________________________________
        // Initalize Window

        private void InitializeOptions()
        {
            // Only the panel-based layout is read here.
            InitializeStockOptions();
        }

        
        private void InitializeStockOptions()
        {
            // Maps the graph's lower-case theme to its display name; an unrecognized value leaves
            // Theme as it was.
            switch (Graph.theme)
            {
                case "light":
                    Theme = "Light";
                    break;
                case "dark":
                    Theme = "Dark";
                    break;
                case "chalk":
                    Theme = "Chalk";
                    break;

            }

            // A graph without panels yields no axis, series, title or gridline values, and those
            // properties keep their earlier contents.
            if (Graph == null || Graph.panels == null)
            {
                return;
            }
            List<AxisTypes> tempAxisTypes = new List<AxisTypes>();
            // Only the first panel is read, so axes and series in later panels get no entries.
            foreach (ValueAxis axis in Graph.panels[0].valueAxes)
            {

                AxisTypes axisVar = new AxisTypes();
                axisVar.AxisName = axis.title;
                axisVar.IsLogarithmic = axis.logarithmic;
                axisVar.IsLinear = !axis.logarithmic;
                // Scaling counts as automatic only when both limits are null. A single set limit,
                // such as minimum 0 with no maximum, reads as manual.
                if (axis.maximum == null && axis.minimum == null)
                {
                    axisVar.IsManualScaling = false;
                    axisVar.IsAutomaticScaling = true;
                }
                else
                {
                    axisVar.IsManualScaling = true;
                    axisVar.IsAutomaticScaling = false;
                    axisVar.HighScaleValue = axis.maximum.GetValueOrDefault();
                    axisVar.LowScaleValue = axis.minimum.GetValueOrDefault();
                }
                tempAxisTypes.Add(axisVar);
            }

            // Assigning null first raises a change with no list, then a second change with the new
            // one, so bound views see the list empty before it is refilled.
            AxisTypes = null;
            AxisTypes = tempAxisTypes;

            List<ChannelPlotTypes> tempPlotTypes = new List<ChannelPlotTypes>();
            foreach (Graph plot in Graph.panels[0].stockGraphs)
            {

                ChannelPlotTypes plotVar = new ChannelPlotTypes();
                plotVar.ChannelName = plot.title;
                // The flag turns on when a best-fit object is present; that object's content is
                // not read.
                if (plot.bestFitLine != null)
                {
                    plotVar.BestFitLine = true;
                }
                // TWA is offered only for series lasting at least 15 minutes. A duration of 14.9
                // minutes leaves TwaEnabled false, while 15.0 turns it on.
                if (plot.duration.TotalMinutes >= 15.0)
                {
                    plotVar.TwaEnabled = true;
                }
                // TWA reads as on whenever a time-weighted-average object is attached, whatever
                // the duration.
                if (plot.twa != null)
                {
                    plotVar.TWA = true;
                }
                // - defining the type from the lineAlpha, fillAlpha and bulletAlpha
                switch (plot.type)
                {
                    // Columns map to Bar whatever their alpha values are.
                    case "column":
                        plotVar.TypeIsBar = true;
                        plotVar.Value = "Bar";
                        break;
                    case "line":
                        // A plain line has no fill, no bullets and a visible line. For example,
                        // fillAlphas 0.25, bulletAlpha 0 and lineAlpha 1 fails this test and
                        // decodes as Area in the next one.
                        if (plot.fillAlphas == 0 && plot.bulletAlpha == 0 && plot.lineAlpha != 0)
                        {
                            plotVar.TypeIsLine = true;
                            plotVar.Value = "Line";
                        }
                        else if (plot.fillAlphas != 0 && plot.bulletAlpha == 0 && plot.lineAlpha != 0)
                        {
                            plotVar.TypeIsArea = true;
                            plotVar.Value = "Area";
                        }
                        else if (plot.fillAlphas == 0 && plot.bulletAlpha != 0 && plot.lineAlpha == 0)
                        {
                            plotVar.TypeIsPoints = true;
                            plotVar.Value = "Points";
                        }
                        else if (plot.fillAlphas == 0 && plot.bulletAlpha != 0 && plot.lineAlpha != 0)
                        {
                            plotVar.TypeIsPointsLine = true;
                            plotVar.Value = "Points + Line";
                        }
                        // Combinations outside the four tests, such as nonzero fill together with
                        // nonzero bullets, set no type flag and leave Value as ChannelPlotTypes
                        // starts it. Apply then leaves that series' type and alphas unchanged.
                        break;
                    case "smoothedLine":
                        // Bullets alone decide between the two spline styles; fill and line alphas
                        // are not consulted.
                        if (plot.bulletAlpha != 0)
                        {
                            plotVar.TypeIsPointsSpline = true;
                            plotVar.Value = "Points + Spline";
                        }
                        else
                        {
                            plotVar.TypeIsSpline = true;
                            plotVar.Value = "Spline";
                        }
                        break;
                }

                tempPlotTypes.Add(plotVar);
            }

            PlotTypes = null;
            PlotTypes = tempPlotTypes;

            // Title entry 0 is the main title and entry 1 the subtitle, so position, not content,
            // decides which is which.
            if (Graph.panels[0].titles.Count > 0)
            {
                // Insert puts FF right after the '#', so a stored #336699 becomes #FF336699, a
                // fully opaque color for the picker.
                Title = Graph.panels[0].titles[0].text;
                //Ralrara alpha goes FF00 .. 00FF whereas everybody else is 00FF .. FF00
                TitleColor = Graph.panels[0].titles[0].color.Insert(1, "FF");
                TitleFont = Graph.panels[0].titles[0].size;
            }
            else
            {
                // With no titles the fields reset to an empty title in opaque black at size 16.
                Title = "";
                TitleColor = "#FF000000";
                TitleFont = 16;
            }

            if (Graph.panels[0].titles.Count > 1)
            {
                Subtitle = Graph.panels[0].titles[1].text;
                //Ralrara alpha goes FF00 .. 00FF whereas everybody else is 00FF .. FF00
                SubtitleColor = Graph.panels[0].titles[1].color.Insert(1, "FF");
                SubtitleFont = Graph.panels[0].titles[1].size;
            }
            else
            {
                // The subtitle defaults match the title's except for size 12.
                Subtitle = "";
                SubtitleColor = "#FF000000";
                SubtitleFont = 12;
            }

            // Any grid alpha above zero reads as on. With no value axes, YAxisGridLines keeps its
            // previous value.
            if (Graph.panels[0].valueAxes.Count > 0)
            {
                YAxisGridLines = Graph.panels[0].valueAxes[0].gridAlpha > 0;
            }
            // XAxisGridLines comes from the category axis, which is read without a null test, so
            // the panel must have one.
            XAxisGridLines = Graph.panels[0].categoryAxis.gridAlpha > 0;

        }

        /// <summary>
        /// Same decoding as InitializeStockOptions, but for a graph whose axes, series and titles
        /// sit directly on the graph instead of in panels[0]. It has no null guard, so valueAxes,
        /// graphs, titles and categoryAxis must all be set.
        /// </summary>
        private void InitializeSerialOptions()
        {
            
            switch (Graph.theme)
            {
                case "light":
                    Theme = "Light";
                    break;
                case "dark":
                    Theme = "Dark";
                    break;
                case "chalk":
                    Theme = "Chalk";
                    break;

            }

            List<AxisTypes> tempAxisTypes = new List<AxisTypes>();
            foreach (ValueAxis axis in Graph.valueAxes)
            {

                AxisTypes axisVar = new AxisTypes();
                axisVar.AxisName = axis.title;
                axisVar.IsLogarithmic = axis.logarithmic;
                axisVar.IsLinear = !axis.logarithmic;
                if (axis.maximum == null && axis.minimum == null)
                {
                    axisVar.IsManualScaling = false;
                    axisVar.IsAutomaticScaling = true;
                }
                else
                {
                    axisVar.IsManualScaling = true;
                    axisVar.IsAutomaticScaling = false;
                    axisVar.HighScaleValue = axis.maximum.GetValueOrDefault();
                    axisVar.LowScaleValue = axis.minimum.GetValueOrDefault();
                }
                tempAxisTypes.Add(axisVar);
            }

            AxisTypes = null;
            AxisTypes = tempAxisTypes;

            List<ChannelPlotTypes> tempPlotTypes = new List<ChannelPlotTypes>();
            foreach (Graph plot in Graph.graphs)
            {

                ChannelPlotTypes plotVar = new ChannelPlotTypes();
                plotVar.ChannelName = plot.title;
                if (plot.bestFitLine != null)
                {
                    plotVar.BestFitLine = true;
                }
                if (plot.duration.TotalMinutes >= 15.0)
                {
                    plotVar.TwaEnabled = true;
                }
                if (plot.twa != null)
                {
                    plotVar.TWA = true;
                }
                // - defining the type from the lineAlpha, fillAlpha and bulletAlpha
                switch (plot.type)
                {
                    case "column":
                        plotVar.TypeIsBar = true;
                        plotVar.Value = "Bar";
                        break;
                    case "line":
                        if (plot.fillAlphas == 0 && plot.bulletAlpha == 0 && plot.lineAlpha != 0)
                        {
                            plotVar.TypeIsLine = true;
                            plotVar.Value = "Line";
                        }
                        else if (plot.fillAlphas != 0 && plot.bulletAlpha == 0 && plot.lineAlpha != 0)
                        {
                            plotVar.TypeIsArea = true;
                            plotVar.Value = "Area";
                        }
                        else if (plot.fillAlphas == 0 && plot.bulletAlpha != 0 && plot.lineAlpha == 0)
                        {
                            plotVar.TypeIsPoints = true;
                            plotVar.Value = "Points";
                        }
                        else if (plot.fillAlphas == 0 && plot.bulletAlpha != 0 && plot.lineAlpha != 0)
                        {
                            plotVar.TypeIsPointsLine = true;
                            plotVar.Value = "Points + Line";
                        }
                        break;
                    case "smoothedLine":
                        if (plot.bulletAlpha != 0)
                        {
                            plotVar.TypeIsPointsSpline = true;
                            plotVar.Value = "Points + Spline";
                        }
                        else
                        {
                            plotVar.TypeIsSpline = true;
                            plotVar.Value = "Spline";
                        }
                        break;
                }

                tempPlotTypes.Add(plotVar);
            }

            PlotTypes = null;
            PlotTypes = tempPlotTypes;

            // Title and subtitle are read by position and given the same defaults as in the stock
            // version.
            if (Graph.titles.Count > 0)
            {
                Title = Graph.titles[0].text;
                //Ralrara alpha goes FF00 .. 00FF whereas everybody else is 00FF .. FF00
                TitleColor = Graph.titles[0].color.Insert(1, "FF");
                TitleFont = Graph.titles[0].size;
            }
            else
            {
                Title = "";
                TitleColor = "#FF000000";
                TitleFont = 16;
            }

            if (Graph.titles.Count > 1)
            {
                Subtitle = Graph.titles[1].text;
                //Ralrara alpha goes FF00 .. 00FF whereas everybody else is 00FF .. FF00
                SubtitleColor = Graph.titles[1].color.Insert(1, "FF");
                SubtitleFont = Graph.titles[1].size;
            }
            else
            {
                Subtitle = "";
                SubtitleColor = "#FF000000";
                SubtitleFont = 12;
            }

            if (Graph.valueAxes.Count > 0)
            {
                YAxisGridLines = Graph.valueAxes[0].gridAlpha > 0;
            }

            XAxisGridLines = Graph.categoryAxis.gridAlpha > 0;
        }


        //____________________________________________________________________________
        // On Apply
        private void UpdateGraphOptions()
        {
            // Only the panel-based layout is written back, so the graph needs at least one panel.
            UpdateGraphStockOptions();
        }

        /// <summary>
        /// Writes each bindable option back into panels[0] in this order: titles, theme, gridlines,
        /// per-axis scaling, then per-series style.
        /// </summary>
        private void UpdateGraphStockOptions()
        {
            // Titles are rebuilt from scratch on every apply, so a blank Title or Subtitle removes
            // that entry. If only Subtitle is filled, it is added as entry 0 and the next read
            // loads it as the title.
            Graph.panels[0].titles.Clear();
            if (!string.IsNullOrEmpty(Title))
            {
                //Ralrara alpha goes FF00 .. 00FF whereas everybody else is 00FF .. FF00
                string hex = TitleColor.Remove(1, 2);
                // Remove(1, 2) drops the alpha pair, so #FF336699 is stored as #336699. The title
                // is always bold and the subtitle never is.
                Graph.panels[0].titles.Add(new Title { text = Title, size = TitleFont, color = hex, bold = true});
            }
            if (!string.IsNullOrEmpty(Subtitle))
            {
                //Ralrara alpha goes FF00 .. 00FF whereas everybody else is 00FF .. FF00
                string hex = SubtitleColor.Remove(1, 2);
                Graph.panels[0].titles.Add(new Title { text = Subtitle, size = SubtitleFont, color = hex, bold = false});
            }
            

            // Dark and Chalk share the #282828 background. Any other Theme, null included, becomes
            // the light theme on a white background.
            if (Theme == "Dark")
            {
                Graph.theme = "dark";
                Graph.backgroundColor = "#282828";
            }
            else if (Theme == "Chalk")
            {
                Graph.theme = "chalk";
                Graph.backgroundColor = "#282828";
            }
            else
            {
                Graph.theme = "light";
                Graph.backgroundColor = "#ffffff";
            }

            // XAxisGridLines drives the category axis and YAxisGridLines drives every value axis;
            // 0.15 gives faint lines and 0 hides them.
            if (XAxisGridLines)
            {
                Graph.panels[0].categoryAxis.gridAlpha = .15;
            }
            else
            {
                Graph.panels[0].categoryAxis.gridAlpha = 0;
            }

            foreach (ValueAxis valAxis in Graph.panels[0].valueAxes)
            {
                if (YAxisGridLines)
                {
                    valAxis.gridAlpha = .15;
                }
                else
                {
                    valAxis.gridAlpha = 0;
                }
            }

            // Each edited axis is found again by its title. With duplicate titles only the first
            // matching axis is updated, and later entries with that name overwrite its settings.
            foreach (var axis in AxisTypes)
            {
                var valueAxis = Graph.panels[0].valueAxes.FirstOrDefault(a => a.title == axis.AxisName);
                if (valueAxis == null)
                {
                    // An entry whose axis no longer exists is logged and skipped, so the rest of
                    // the apply still runs.
                    Console.WriteLine("Could not find valueAxis with title " + axis.AxisName);
                    continue;
                }
                // - Axis type (logarithmic vs linear)
                valueAxis.logarithmic = axis.IsLogarithmic;
                if (axis.IsManualScaling) //- Minimum and maximum values
                {
                    valueAxis.maximum = axis.HighScaleValue;
                    valueAxis.minimum = axis.LowScaleValue;
                    // A logarithmic axis with manual limits is pinned to exactly those limits. A
                    // minimum of 0, which has no logarithm, is raised to 0.001, so limits 0 to
                    // 1000 become 0.001 to 1000.
                    if (valueAxis.logarithmic)
                    {
                        valueAxis.strictMinMax = true;
                        if (valueAxis.minimum == 0)
                        {
                            valueAxis.minimum = .001;
                        }
                    }
                }
                else //- default if scaling is set to automatic is to remove minimum and maximum
                {
                    // Clearing both limits makes the next read report automatic scaling.
                    valueAxis.maximum = null;
                    valueAxis.minimum = null;
                }
                // Zero values on any logarithmic axis, manual or automatic, are plotted as 0.001.
                if (valueAxis.logarithmic)
                {
                    valueAxis.treatZeroAs = .001;
                }
            }

            // Series are matched by title the same way as axes: missing ones are logged and
            // skipped, and duplicate titles update only the first match.
            foreach (var plot in PlotTypes)
            {
                var series = Graph.panels[0].stockGraphs.FirstOrDefault(g => g.title == plot.ChannelName);
                if (series == null)
                {
                    Console.WriteLine("Could not find graph with title " + plot.ChannelName);
                    continue;
                }
                // - Show/hide best fit
                if (plot.BestFitLine)
                {
                    // A fresh default object replaces any previous best-fit settings on every
                    // apply.
                    series.bestFitLine = new BestFitLine();
                }
                else
                {
                    series.bestFitLine = null;
                }
                // - Show/hide TWA
                if (plot.TWA)
                {
                    // TWA is attached whenever its flag is set; TwaEnabled is not checked here.
                    series.twa = new TimeWeightedAverage();
                }
                else
                {
                    series.twa = null;
                }
                // - how graph looks (type and all associated alphas)
                if (plot.TypeIsArea)
                {
                    // The encoding mirrors the read table. Area and Bar share fill 0.25, no
                    // bullets and a full line, and differ only in type. The first set flag wins,
                    // and with no flag set the series keeps its type and alphas.
                    series.type = "line";
                    series.fillAlphas = .25;
                    series.bulletAlpha = 0;
                    series.lineAlpha = 1;
                }
                else if (plot.TypeIsBar)
                {
                    series.type = "column";
                    series.fillAlphas = .25;
                    series.bulletAlpha = 0;
                    series.lineAlpha = 1;
                }
                else if (plot.TypeIsLine)
                {
                    series.type = "line";
                    series.fillAlphas = 0;
                    series.bulletAlpha = 0;
                    series.lineAlpha = 1;
                }
                else if (plot.TypeIsPoints)
                {
                    series.type = "line";
                    series.fillAlphas = 0;
                    series.bulletAlpha = 1;
                    series.lineAlpha = 0;
                }
                else if (plot.TypeIsPointsLine)
                {
                    series.type = "line";
                    series.fillAlphas = 0;
                    series.bulletAlpha = 1;
                    series.lineAlpha = 1;
                }
                else if (plot.TypeIsPointsSpline)
                {
                    series.type = "smoothedLine";
                    series.fillAlphas = 0;
                    series.bulletAlpha = 1;
                    series.lineAlpha = 1;
                }
                else if (plot.TypeIsSpline)
                {
                    series.type = "smoothedLine";
                    series.fillAlphas = 0;
                    series.bulletAlpha = 0;
                    series.lineAlpha = 1;
                }
            }


            Graph.style = "";
        }

        /// <summary>
        /// Serial counterpart of UpdateGraphStockOptions, with identical rules but writing to the
        /// graph's own titles, valueAxes and graphs. UpdateGraphOptions calls only the stock
        /// version.
        /// </summary>
        private void UpdateGraphSerialOptions()
        {
            Graph.titles.Clear();
            if (!string.IsNullOrEmpty(Title))
            {
                //Ralrara alpha goes FF00 .. 00FF whereas everybody else is 00FF .. FF00
                string hex = TitleColor.Remove(1, 2);
                Graph.titles.Add(new Title { text = Title, size = TitleFont, color = hex, bold = true });
            }
            if (!string.IsNullOrEmpty(Subtitle))
            {
                //Ralrara alpha goes FF00 .. 00FF whereas everybody else is 00FF .. FF00
                string hex = SubtitleColor.Remove(1, 2);
                Graph.titles.Add(new Title { text = Subtitle, size = SubtitleFont, color = hex, bold = false });
            }


            if (Theme == "Dark")
            {
                Graph.theme = "dark";
                Graph.backgroundColor = "#282828";
            }
            else if (Theme == "Chalk")
            {
                Graph.theme = "chalk";
                Graph.backgroundColor = "#282828";
            }
            else
            {
                Graph.theme = "light";
                Graph.backgroundColor = "#ffffff";
            }

            if (XAxisGridLines)
            {
                Graph.categoryAxis.gridAlpha = .15;
            }
            else
            {
                Graph.categoryAxis.gridAlpha = 0;
            }

            foreach (ValueAxis valAxis in Graph.valueAxes)
            {
                if (YAxisGridLines)
                {
                    valAxis.gridAlpha = .15;
                }
                else
                {
                    valAxis.gridAlpha = 0;
                }
            }

            foreach (var axis in AxisTypes)
            {
                var valueAxis = Graph.valueAxes.FirstOrDefault(a => a.title == axis.AxisName);
                if (valueAxis == null)
                {
                    Console.WriteLine("Could not find valueAxis with title " + axis.AxisName);
                    continue;
                }
                // - Axis type (logarithmic vs linear)
                valueAxis.logarithmic = axis.IsLogarithmic;
                if (axis.IsManualScaling) //- Minimum and maximum values
                {
                    valueAxis.maximum = axis.HighScaleValue;
                    valueAxis.minimum = axis.LowScaleValue;
                    if (valueAxis.logarithmic)
                    {
                        valueAxis.strictMinMax = true;
                        if (valueAxis.minimum == 0)
                        {
                            valueAxis.minimum = .001;
                        }
                    }
                }
                else //- default if scaling is set to automatic is to remove minimum and maximum
                {
                    valueAxis.maximum = null;
                    valueAxis.minimum = null;
                }
                if (valueAxis.logarithmic)
                {
                    valueAxis.treatZeroAs = .001;
                }
            }

            foreach (var plot in PlotTypes)
            {
                var series = Graph.graphs.FirstOrDefault(g => g.title == plot.ChannelName);
                if (series == null)
                {
                    Console.WriteLine("Could not find graph with title " + plot.ChannelName);
                    continue;
                }
                // - Show/hide best fit
                if (plot.BestFitLine)
                {
                    series.bestFitLine = new BestFitLine();
                }
                else
                {
                    series.bestFitLine = null;
                }
                // - Show/hide TWA
                if (plot.TWA)
                {
                    series.twa = new TimeWeightedAverage();
                }
                else
                {
                    series.twa = null;
                }
                // - how graph looks (type and all associated alphas)
                if (plot.TypeIsArea)
                {
                    series.type = "line";
                    series.fillAlphas = .25;
                    series.bulletAlpha = 0;
                    series.lineAlpha = 1;
                }
                else if (plot.TypeIsBar)
                {
                    series.type = "column";
                    series.fillAlphas = .25;
                    series.bulletAlpha = 0;
                    series.lineAlpha = 1;
                }
                else if (plot.TypeIsLine)
                {
                    series.type = "line";
                    series.fillAlphas = 0;
                    series.bulletAlpha = 0;
                    series.lineAlpha = 1;
                }
                else if (plot.TypeIsPoints)
                {
                    series.type = "line";
                    series.fillAlphas = 0;
                    series.bulletAlpha = 1;
                    series.lineAlpha = 0;
                }
                else if (plot.TypeIsPointsLine)
                {
                    series.type = "line";
                    series.fillAlphas = 0;
                    series.bulletAlpha = 1;
                    series.lineAlpha = 1;
                }
                else if (plot.TypeIsPointsSpline)
                {
                    series.type = "smoothedLine";
                    series.fillAlphas = 0;
                    series.bulletAlpha = 1;
                    series.lineAlpha = 1;
                }
                else if (plot.TypeIsSpline)
                {
                    series.type = "smoothedLine";
                    series.fillAlphas = 0;
                    series.bulletAlpha = 0;
                    series.lineAlpha = 1;
                }
            }


            Graph.style = "";
        }


        //____________________________________________________________________________
        // Button Commands
        public void OkOptions()
        {
            // Pushes the edits into the graph, then calls TrakProViewModel.UpdateGraphOptions to
            // act on the changed graph. It does the same work as Apply and does not call
            // CloseAction itself. A view model made from a graph alone has no TrakProViewModel.
            UpdateGraphOptions();
            _tpvm?.UpdateGraphOptions();
        }

        public void ApplyOptions()
        {
            UpdateGraphOptions();
            _tpvm?.UpdateGraphOptions();
        }

        public void CancelOptions()
        {
            // Closes without restoring anything. Options written by an earlier Apply stay in the
            // graph, and unapplied edits remain only in this object's properties.
            CloseAction();
        }


        //____________________________________________________________________________

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged for one property name; the strings passed in must match the
        /// property names exactly, or bindings miss the change.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate first means an unsubscribe between the null test and the call
            // cannot leave a null to invoke.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
