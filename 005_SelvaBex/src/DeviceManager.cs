/*
 * Passes scanning, listing and lookup on to the single SerialDeviceManager, so callers reach
 * serial-port devices through one shared entry point. The list and lookup only show what the last
 * completed ScanForDevicesAsync found.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
namespace SelvaBex
{
    /// <summary>
    /// Singleton
    /// </summary>
    public sealed class DeviceManager : IDeviceManager
    {
        // singleton instance
        private static DeviceManager instance;

        /// <summary>
        /// Created on first read. Construction does no work of its own, because this class keeps no
        /// state and holds only calls that pass through.
        /// </summary>
        public static DeviceManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DeviceManager();
                }

                return instance;
            }
        }


        /// <summary>
        /// Scan for all devices
        /// </summary>
        public async Task ScanForDevicesAsync()
        {
            // Awaiting this means every port probe has finished before the caller goes on to list
            // or fetch devices.
            await SerialDeviceManager.Instance.ScanForDevicesAsync();
        }

        /// <summary>
        /// Get list of connected device keys
        /// </summary>
        public List<string> GetConnectedDeviceList()
        {
            return SerialDeviceManager.Instance.GetConnectedDeviceList();
        }


        /// <summary>
        /// Get an device instance object by its key
        /// </summary>
        public object GetConnectedDeviceInstanceByKey(string key)
        {
            return SerialDeviceManager.Instance.GetConnectedDeviceInstanceByKey(key);
        }

    }
}
