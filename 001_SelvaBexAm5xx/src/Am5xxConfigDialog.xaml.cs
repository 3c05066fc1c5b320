/*
 * WPF window code-behind whose only work is loading the XAML markup it is paired with.
 */
using System.Windows;
using System.Windows.Controls;

using Ralrara.Data;

namespace SelvaBex.Am5xx
{
    /// <summary>
    /// Interaction logic for Am5xxConfigDialog.xaml
    /// </summary>
    public partial class Am5xxConfigDialog : Window
    {
        public Am5xxConfigDialog ()
        {
            // InitializeComponent is generated from the XAML; without this call the window shows
            // none of its markup-defined content.
            InitializeComponent ();
        }
    }
}
