/*
 * WPF user control whose code does nothing beyond building its content from the paired XAML.
 */
using System.CodeDom;
using System.Windows;
using System.Windows.Controls;

using Ralrara.Data;

namespace SelvaBex.Am5xx
{
    /// <summary>
    /// Interaction logic for ConfigureAlarmAlerts.xaml
    /// </summary>
    public partial class ConfigureAlarmAlerts : UserControl
    {
        public ConfigureAlarmAlerts ()
        {
            // Named elements from the XAML stay null until this call has run.
            InitializeComponent ();
        }
    }
}
