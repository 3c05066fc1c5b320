/*
 * Holds the caption, icon element and content element for one device tab; the constructor sets all
 * three, and each stays settable afterwards.
 */
using System.Windows;

namespace TrakPro
{
    public class DeviceTabInformation
    {
        public string TabCaption { get; set; }
        public FrameworkElement TabIcon { get; set; }
        public FrameworkElement TabContent { get; set; }

        public DeviceTabInformation(string caption, FrameworkElement icon, FrameworkElement content)
        {
            TabCaption = caption;
            TabIcon = icon;
            TabContent = content;
        }
    }
}
