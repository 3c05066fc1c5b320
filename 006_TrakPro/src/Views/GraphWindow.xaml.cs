/*
 * Shows the given chart configuration in a window. The chart control exists only after
 * InitializeComponent, so it is set afterwards.
 */
using System.Windows;
using Ralrara.Graphing.AmCharts;

namespace TrakPro.Views
{
    /// <summary>
    /// Interaction logic for GraphWindow.xaml
    /// </summary>
    public partial class GraphWindow : Window
    {
        public GraphWindow(AmGraph graph)
        {
            InitializeComponent();
            Graph.AmGraph = graph;
        }
    }
}
