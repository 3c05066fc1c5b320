/*
 * Shows the report title dialog with the view model it is given as its data context, so its
 * bindings read that model.
 */
using System.Windows;
using TrakPro.ViewModels;

namespace TrakPro.Views
{
    /// <summary>
    /// Interaction logic for ReportTitleWindow.xaml
    /// </summary>
    public partial class ReportTitleWindow : Window
    {
        public ReportTitleWindow(ReportTitleViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }
    }
}
