/*
 * WPF user control whose code does nothing beyond loading its paired XAML markup.
 */
using System.CodeDom;
using System.Windows;
using System.Windows.Controls;

using Ralrara.Data;

namespace SelvaBex.Am5xx
{
    /// <summary>
    /// Interaction logic for ConfigureStelAlarmControl.xaml
    /// </summary>
    public partial class ConfigureStelAlarmControl : UserControl
    {
        public ConfigureStelAlarmControl()
        {
            // Without this call the control renders as an empty element.
            InitializeComponent ();
        }        
    }
}
