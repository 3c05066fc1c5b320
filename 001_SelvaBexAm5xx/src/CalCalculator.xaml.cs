/*
 * Code-behind for a WPF user control that carries two decimal ranges, a calibration factor from
 * 0.01 to 10.0 and a response calibration factor from 0.0001 to 1.0000, plus an integer selection
 * starting at 0.
 */
using System.Windows;
using System.Windows.Controls;

namespace SelvaBex.Am5xx
{
	/// <summary>
	/// Interaction logic for CalCalculator.xaml
	/// </summary>
	public partial class CalCalculator : UserControl
    {
        private static decimal DefaultCalValue = 1.0m;

        public CalCalculator()
        {
            MinCalFactor = 0.01m;
            MaxCalFactor = 10.0m;
            Select = 0;
            MinResponseCalFactor = 0.0001m;
            MaxResponseCalFactor = 1.0000m;
            // The bounds are assigned before InitializeComponent, so they already hold these
            // defaults while the XAML loads.
            InitializeComponent();
        }

        public decimal MinCalFactor { get; set; }

        public decimal MaxCalFactor { get; set; }

        public decimal MinResponseCalFactor { get; set; }

        public decimal MaxResponseCalFactor { get; set; }

        public int Select { get; set; }

        private void btnOpenCalculator_Click(object sender, RoutedEventArgs e)
        {
         
        }
    }
}
