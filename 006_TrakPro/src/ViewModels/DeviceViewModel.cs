/*
 * Display data for one device: image, name, serial number and model number. These are plain
 * auto-properties, so a later change raises no PropertyChanged and a WPF binding keeps the value
 * it first read.
 */
using System.ComponentModel;

namespace TrakPro.ViewModels
{
    public class DeviceViewModel : INotifyPropertyChanged
    {
        public string Image { get; set; }
        public string Name { get; set; }
        public string SerialNumber { get; set; }
        public string ModelNumber { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
