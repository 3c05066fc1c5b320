/*
 * A WPF control that hosts the chart page in a WebBrowser and drives it by calling the page's
 * script functions. The constructor loads graph.html from the application folder. Once
 * LoadCompleted sets isLoaded, the current AmGraph is serialized to JSON and passed to drawGraph.
 * Dependency property changes are routed through OnPropertyChanged to the matching script call,
 * and the page calls back through ScriptHelper to deliver chart images and annotations.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Win32;
using Newtonsoft.Json;

namespace Ralrara.Graphing.AmCharts
{
    /// <summary>
    /// Interaction logic for GraphUC.xaml
    /// </summary>
    public partial class GraphUC : UserControl
    {
        public GraphUC()
        {
            InitializeComponent();

            // ScriptHelper becomes window.external for the page and holds this control, so that
            // page callbacks can set its properties.
            var script = new ScriptHelper(this);
            graph.ObjectForScripting = script;
            // Subscribed before Navigate so the first load is not missed.
            graph.LoadCompleted += graph_LoadCompleted;
            var path = String.Format(@"{0}GraphResources\html\graph.html", AppDomain.CurrentDomain.BaseDirectory);
            graph.Navigate(path);

        }

        private void graph_Navigated(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            SetSilent(graph, true); // make it silent
        }

        /// <summary>
        /// Suppress popup window
        /// </summary>
        /// <param name="browser"></param>
        /// <param name="silent"></param>
        public static void SetSilent(WebBrowser browser, bool silent)
        {
            if (browser == null)
                return;
            try
            {
                // Reaches the underlying browser object through the document's COM service
                // provider and sets its Silent property, which suppresses script error dialogs.
                var sp = browser.Document as IOleServiceProvider;
                if (sp != null)
                {
                    var IID_IWebBrowserApp = new Guid("0002DF05-0000-0000-C000-000000000046");
                    var IID_IWebBrowser2 = new Guid("D30C1661-CDAF-11d0-8A3E-00C04FC9E26E");

                    object webBrowser;
                    sp.QueryService(ref IID_IWebBrowserApp, ref IID_IWebBrowser2, out webBrowser);
                    if (webBrowser != null)
                    {
                        // Set late-bound through IDispatch as a property put, because no typed
                        // browser interface is declared here.
                        webBrowser.GetType().InvokeMember("Silent", BindingFlags.Instance | BindingFlags.Public | BindingFlags.PutDispProperty, null, webBrowser, new object[] { silent });
                    }
                }
            }
            catch (Exception)
            {

            }

        }


        #region Dependency Properties
        /// <summary>
        /// The two Update flags act only through OnPropertyChanged, which fires only when the value
        /// actually changes, so a caller must flip the flag to a new value each time it wants
        /// another image.
        /// </summary>
        public static readonly DependencyProperty UpdateGraphImageForPrintingProperty = DependencyProperty.Register("UpdateGraphImageForPrinting", typeof(bool), typeof(GraphUC));
        public static readonly DependencyProperty UpdateGraphImageForSavingProperty = DependencyProperty.Register("UpdateGraphImageForSaving", typeof(bool), typeof(GraphUC));
        /// <summary>
        /// Set by ScriptHelper from the page's callback. A binding needs Mode=TwoWay to receive the
        /// image, because the registration sets no two-way default.
        /// </summary>
        public static readonly DependencyProperty GraphImageForSavingProperty = DependencyProperty.Register("GraphImageForSaving", typeof(string), typeof(GraphUC));
        public static readonly DependencyProperty GraphImageForPrintingProperty = DependencyProperty.Register("GraphImageForPrinting", typeof(string), typeof(GraphUC));
        /// <summary>
        /// Setting a new AmGraph redraws the whole chart through createNewGraph.
        /// </summary>
        public static readonly DependencyProperty AmGraphProperty = DependencyProperty.Register("AmGraph", typeof(AmGraph), typeof(GraphUC), new UIPropertyMetadata(null));
        public static readonly DependencyProperty HtmlTextProperty = DependencyProperty.Register("HtmlText", typeof(String), typeof(GraphUC), new UIPropertyMetadata(null));
        public static readonly DependencyProperty GraphLanguageProperty = DependencyProperty.Register("GraphLanguage", typeof(string), typeof(GraphUC), new UIPropertyMetadata(null));
        public static readonly DependencyProperty BackgroundColorProperty = DependencyProperty.Register("BackgroundColor", typeof(string), typeof(GraphUC), new UIPropertyMetadata(null));

        public bool UpdateGraphImageForPrinting
        {
            get { return (bool)GetValue(UpdateGraphImageForPrintingProperty); }
            set { SetValue(UpdateGraphImageForPrintingProperty, value); }
        }

        public bool UpdateGraphImageForSaving
        {
            get { return (bool)GetValue(UpdateGraphImageForSavingProperty); }
            set { SetValue(UpdateGraphImageForSavingProperty, value); }
        }

        public string GraphImageForSaving
        {
            get { return (string)GetValue(GraphImageForSavingProperty); }
            set { SetValue(GraphImageForSavingProperty, value); }
        }

        public string GraphImageForPrinting
        {
            get { return (string)GetValue(GraphImageForPrintingProperty); }
            set { SetValue(GraphImageForPrintingProperty, value); }
        }

        public AmGraph AmGraph
        {
            get { return (AmGraph)GetValue(AmGraphProperty); }
            set { SetValue(AmGraphProperty, value); }
        }
        public string HtmlText
        {
            get { return (string)GetValue(HtmlTextProperty); }
            set { SetValue(HtmlTextProperty, value); }
        }
        public string GraphLanguage
        {
            get { return (string)GetValue(GraphLanguageProperty); }
            set { SetValue(GraphLanguageProperty, value); }
        }

        public string BackgroundColor
        {
            get { return (string)GetValue(BackgroundColorProperty); }
            set { SetValue(BackgroundColorProperty, value); }
        }

        #endregion

        /// <summary>
        /// False until the page reports LoadCompleted, and reset by DoBrowse before navigating
        /// away, so no chart is drawn into a page that is still loading.
        /// </summary>
        bool isLoaded = false;

        #region Event Handlers
        private void graph_LoadCompleted(object sender, NavigationEventArgs e)
        {
            isLoaded = true;
            // If AmGraph was set before the page loaded, its change handler skipped drawing, so
            // the chart is drawn here instead.
            if (this.AmGraph != null)
                createNewGraph();
        }

        /// <summary>
        /// COM IServiceProvider, declared locally so that SetSilent can query the document for the
        /// browser object.
        /// </summary>
        [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("6D5140C1-7436-11CE-8034-00AA006009FA")]
        private interface IOleServiceProvider
        {
            [PreserveSig]
            int QueryService([In] ref Guid guidService, [In] ref Guid riid, [MarshalAs(UnmanagedType.IDispatch)] out object ppvObject);
        }

        /// <summary>
        /// Called from the page through ScriptHelper. The timestamp must be numeric, or Int64.Parse
        /// throws. For a serial chart the label is written onto the data point whose x equals the
        /// timestamp. Otherwise the first data set's stock events are edited: an empty label
        /// removes the event at that date, and any other label adds a text event. Only the .NET
        /// model changes; nothing is sent to the page.
        /// </summary>
        public void AddGraphAnnotation(string timestamp, string label, string graph)
        {
            //Find the annotation based on the timestamp
            long date = Int64.Parse(timestamp);
            if (this.AmGraph.type == "serial")
            {
                foreach (DataProvider dp in this.AmGraph.dataProvider)
                {
                    // Only the first point with that timestamp is changed; if none matches,
                    // nothing changes.
                    if (dp.x == date)
                    {
                        dp.annotation = label;
                        break;
                    }
                }
            }
            else if (string.IsNullOrEmpty(label))
            {
                foreach (StockEvent ev in this.AmGraph.dataSets[0].stockEvents)
                {
                    if (ev.date == date)
                    {
                        // Breaking right after Remove stops the foreach from continuing over a
                        // list that was just modified, which would throw.
                        this.AmGraph.dataSets[0].stockEvents.Remove(ev);
                        break;
                    }
                }
            }
            else
            {
                // Example: timestamp "1000", label "High" and graph "g1" add {date:1000,
                // type:"text", graph:"g1", text:"High"} with a null description. Nothing prevents
                // a second event at the same date.
                StockEvent e = new StockEvent
                {
                    date = date,
                    type = "text",
                    graph = graph,
                    text = label,
                    description = null
                };
                this.AmGraph.dataSets[0].stockEvents.Add(e);
            }
        }

        #endregion

        #region Methods to communicate with the java script in the html view
        /// <summary>
        /// These wrappers call page functions by name through InvokeScript, so the names must match
        /// the functions defined in graph.html.
        /// </summary>
        public void setMaxDataPoints(int maxDataPoints)
        {
            var objectArray = new object[] { maxDataPoints };
            graph.InvokeScript("setMaxDataPoints", objectArray);
        }

        /// <summary>
        /// The point is sent as a JSON string shaped by DataProviderSerializer, for example
        /// {"dt":1000,"temp":21.5}.
        /// </summary>
        public void addRealTimeDataPoint(DataProvider dp)
        {
            var objectArray = new object[]
            {
                JsonConvert.SerializeObject(dp,Formatting.None, new JsonSerializerSettings{NullValueHandling = NullValueHandling.Ignore})
            };
            graph.InvokeScript("addRealtimeData", objectArray);
        }

        /// <summary>
        /// The whole array goes as one JSON array string to changeDataSet, and the points are sent
        /// in the given order, not sorted.
        /// </summary>
        public void setDataProvider(DataProvider[] dp)
        {
            var objectArray = new object[]
            {
                JsonConvert.SerializeObject(dp,Formatting.None, new JsonSerializerSettings{NullValueHandling = NullValueHandling.Ignore})
            };

            // Pass the json back out as an array of DataProvider objects, but in string form
            graph.InvokeScript("changeDataSet", objectArray);
        }
        public void setDecimalSeparator(char separator)
        {
            var param = new object[]
            {
                separator
            };
            graph.InvokeScript("setDecimalSeparator", param);
        }

        public void setLanguage()
        {
            var param = new object[]
            {
                this.GraphLanguage
            };

            // Like createNewGraph, nothing is sent before the page has loaded.
            if (isLoaded)
            {
                graph.InvokeScript("setLanguage", param);
            }
        }

        public void setCursorToLastPoint(bool lastPoint)
        {
            var objectArray = new object[] { lastPoint };
            graph.InvokeScript("setCursorToLastPoint", objectArray);
        }

        #endregion

        #region Methods

        public void changeBackgroundColor()
        {
            // Pass the background color to the graph library js function
            var objectArray = new object[]
            {
                this.BackgroundColor
            };

            graph.InvokeScript("changeBackgroundColor", objectArray);
        }
        /// <summary>
        /// Draws the current AmGraph, or an empty chart when AmGraph is null, and does nothing
        /// before the page has loaded. Null properties are left out of the JSON, so unset settings
        /// fall back to the chart's own defaults.
        /// </summary>
        private void createNewGraph()
        {
            if (this.AmGraph != null && isLoaded)
            {
                var param = new object[]
                {
                    JsonConvert.SerializeObject(this.AmGraph,Formatting.None, new JsonSerializerSettings{NullValueHandling = NullValueHandling.Ignore})
                };
                Console.WriteLine(param[0]);

                graph.InvokeScript("drawGraph", param);
            }
            else if (this.AmGraph == null && isLoaded)
            {
                graph.InvokeScript("drawEmptyChart");
            }
        }

        private void save(string str)
        {
            var saveDialog = new SaveFileDialog();
            saveDialog.ShowDialog();

            if (!string.IsNullOrEmpty(saveDialog.FileName))
            {
                System.IO.File.WriteAllText(saveDialog.FileName, str);
            }
        }

        /// <summary>
        /// The image is not returned here; the page is expected to send it back through
        /// ScriptHelper.UpdateGraphImageForSaving.
        /// </summary>
        private void getGraphImageForSaving()
        {
            if (this.AmGraph != null && isLoaded)
            {
                graph.InvokeScript("getGraphImageForSaving");
            }
        }

        private void getGraphImageForPrinting()
        {
            if (this.AmGraph != null && isLoaded)
            {
                graph.InvokeScript("getGraphImageForPrinting");
            }
        }

        #endregion Methods

        /// <summary>
        /// Navigates only when the address is non-empty, and clears isLoaded first so that drawing
        /// waits for the new page's LoadCompleted.
        /// </summary>
        void DoBrowse()
        {
            if (!string.IsNullOrEmpty(HtmlText))
            {
                isLoaded = false;
                graph.Navigate(HtmlText);
            }
        }

        /// <summary>
        /// Routes each property change to its handler; base runs first so normal dependency
        /// property handling finishes before the page is updated.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == HtmlTextProperty)
            {
                DoBrowse();
            }
            else if (e.Property == AmGraphProperty)
            {
                createNewGraph();
            }
            else if (e.Property == GraphLanguageProperty)
            {
                setLanguage();
            }
            else if(e.Property == BackgroundColorProperty)
            {
                changeBackgroundColor();
            }
            else if(e.Property == UpdateGraphImageForSavingProperty)
            {
                getGraphImageForSaving();
            }
            else if(e.Property == UpdateGraphImageForPrintingProperty)
            {
                getGraphImageForPrinting();
            }
        }
    }
}
