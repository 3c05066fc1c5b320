/*
 * WPF user control code-behind that adds no logic beyond loading the markup it is paired with.
 */
using System.CodeDom;
using System.Windows;
using System.Windows.Controls;

using Ralrara.Data;

namespace SelvaBex.Am5xx
{
    /// <summary>
    /// Interaction logic for ConfigureParameterAlarmControl.xaml
    /// </summary>
    public partial class ConfigureParameterAlarmControl : UserControl
    {
        public ConfigureParameterAlarmControl ()
        {
            // Builds the XAML-defined element tree and attaches any event handlers that the markup
            // declares.
            InitializeComponent ();
        }
    }
}
