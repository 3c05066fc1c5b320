/*
 * The main window's view model. It owns the graph options and the chart languages, holds the graph
 * that the main window's chart shows and the code of the language that chart speaks. Setting the
 * graph makes the options read it, and applied options make the chart draw it again.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using Ralrara.Graphing.AmCharts;

namespace TrakPro.ViewModels
{
    public class TrakProViewModel : INotifyPropertyChanged
    {
        public TrakProViewModel()
        {
            GraphOptions = new GraphOptionsViewModel(this);

            // The languages that the chart page offers; checking English sets GraphLanguage.
            Languages = new ObservableCollection<LanguageViewModel>();
            AddLanguage("English", "en");
            AddLanguage("Deutsch", "de");
            AddLanguage("Español", "es");
            AddLanguage("Français", "fr");
            Languages[0].IsChecked = true;
        }

        public GraphOptionsViewModel GraphOptions { get; private set; }

        public ObservableCollection<LanguageViewModel> Languages { get; private set; }

        private string graphLanguage;
        public string GraphLanguage
        {
            get { return graphLanguage; }
            set { graphLanguage = value; OnPropertyChanged("GraphLanguage"); }
        }

        private AmGraph graph;
        /// <summary>
        /// The graph of the main window's chart; the graph options read every new one.
        /// </summary>
        public AmGraph Graph
        {
            get { return graph; }
            set { graph = value; GraphOptions.Reinitialize(value); OnPropertyChanged("Graph"); }
        }

        private void AddLanguage(string name, string code)
        {
            LanguageViewModel language = new LanguageViewModel(this);
            language.LanguageName = name;
            language.languageCode = code;
            Languages.Add(language);
        }

        /// <summary>
        /// Called when a language is checked: every other language is unchecked and the chart takes
        /// the checked one's code.
        /// </summary>
        public void EnsureLanguageCheck(string languageName)
        {
            foreach (LanguageViewModel language in Languages)
            {
                if (language.LanguageName == languageName)
                {
                    GraphLanguage = language.languageCode;
                }
                else if (language.IsChecked)
                {
                    language.IsChecked = false;
                }
            }
        }

        /// <summary>
        /// Makes the chart draw the changed graph again. The chart reacts only to a new value, so
        /// the graph passes through null first.
        /// </summary>
        public void UpdateGraphOptions()
        {
            AmGraph changedGraph = Graph;
            Graph = null;
            Graph = changedGraph;
        }

        /// <summary>
        /// Closing the main window ends the program, and with it every window opened from it.
        /// </summary>
        public void OnWindowClosing(object sender, CancelEventArgs e)
        {
            Application.Current.Shutdown();
        }

        //notify visual property has changed
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
