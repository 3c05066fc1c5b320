/*
 * Keeps the embedded WebBrowser named report in step with the ReportLocation dependency property,
 * so any change to it (set in code or through a binding) reaches navigation through the
 * OnPropertyChanged override.
 */
using System.Windows;
using System.Windows.Controls;

namespace Ralrara.Reporting.iTextSharpTest
{
    /// <summary>
    /// Interaction logic for ReportUC.xaml
    /// </summary>
    public partial class ReportUC : UserControl
    {
        public ReportUC()
        {
            // See http://msdn.microsoft.com/en-us/library/z49xy6zf.aspx for information 
            // on event handling in XAML
            this.InitializeComponent();
        }

        /// <summary>
        /// Registered without metadata or a change callback, so the default is null and the
        /// override below must react to changes.
        /// </summary>
        public static readonly DependencyProperty ReportLocationProperty = DependencyProperty.Register("ReportLocation", typeof(string), typeof(ReportUC));
        public string ReportLocation
        {
            get { return (string)GetValue(ReportLocationProperty); }
            set { SetValue(ReportLocationProperty, value); }
        }

	protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
	{
		base.OnPropertyChanged(e);
		if (e.Property == ReportLocationProperty)
		{
			// A null or empty value loads about:blank so the previous report is replaced instead
			// of staying on screen.
			if (string.IsNullOrEmpty(ReportLocation))
			{
				report.Navigate("about:blank");
			}
			else
			{
				report.Navigate(ReportLocation);
			}
		}
	}
    }
}
