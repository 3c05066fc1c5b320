/*
 * Loads add-on types from matching DLLs once, when the single instance is first created. On each
 * scan it resets and drops the devices found before, then probes every serial port on its own
 * task. For each port, a fresh object of each add-on type is asked in turn whether it recognises
 * the port, and the first that does is stored under a label of name, serial number and port. The
 * shared dictionary is locked while tasks add to it, and list and lookup read it after the scan.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace SelvaBex
{
    /// <summary>
    /// Singleton
    /// </summary>
    public sealed class SerialDeviceManager : IDeviceManager
    {
        // singleton instance
        private static SerialDeviceManager instance;

        /// <summary>
        /// Created on first read, which runs the constructor and so loads the add-ons.
        /// </summary>
        public static SerialDeviceManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new SerialDeviceManager();
                }

                return instance;
            }
        }


        /// <summary>
        /// Add-on types collected by LoadPlugs. The list is filled once and read by every port
        /// task.
        /// </summary>
        private List<Type> serialDeviceModule = new List<Type>();
        /// <summary>
        /// Recognised devices keyed by the CreateKeyName label. The dictionary is rebuilt on every
        /// scan.
        /// </summary>
        private Dictionary<string, object> deviceDictionary = new Dictionary<string, object>();



        /// <summary>
        /// Device plug-in class implemntation of the device mounted is instantiated.
        /// </summary>
        private SerialDeviceManager()
        {
            LoadPlugs();
        }




        /// <summary>
        /// Load Plugs
        /// </summary>
        private void LoadPlugs()
        {
            // Gets module files with the “Device.dll” extension in the current directory.
            string[] filePaths = Directory.GetFiles(".", "*Device.dll");
            serialDeviceModule.Clear();

            foreach (string path in filePaths)
            {
                //Dynamic load
                Assembly assembly = null;
                try
                {
                    // A file that is not a loadable .NET assembly throws BadImageFormatException
                    // and is skipped.
                    assembly = Assembly.LoadFrom(path);
                }
                catch (BadImageFormatException)
                {
                    continue;
                }

                Type[] types = new Type[0];
                try
                {
                    // If the types cannot all be read, the empty array stays, so the assembly adds
                    // no add-ons.
                    types = assembly.GetTypes();
                }
                catch (Exception)
                {
                }

                foreach (Type type in types)
                {
                    // if the object is implemenatation of the conversion interface, it add into the plug-in list.
                    if (type.GetInterface("ISerialPortDeviceDiscovery") != null && !type.IsAbstract)
                    {
                        // The interface is matched by name only, and abstract classes and
                        // interfaces are passed over. Activator.CreateInstance later needs the
                        // type to have a public parameterless constructor.
                        serialDeviceModule.Add(type);
                    }
                }
            }
        }

        /// <summary>
        /// Scan for plugged in serial port devices
        /// </summary>
        public async Task ScanForDevicesAsync()
        {
            // ポート名一覧
            string[] portNames = SerialDevice.GetPortNames();

            // 各ポートのスキャンタスクを生成
            List<Task> scanTasks = new List<Task>();
            // Old devices are reset and dropped before any port task starts, so no task adds to
            // the dictionary while it is being cleared.
            ResetDevicesAndClearDictionary();
            foreach (string p in portNames)
            {
                // Tasks start at once and run in parallel. With no ports, WhenAll completes at
                // once and the dictionary stays empty.
                scanTasks.Add(PortScanAsync(p));
            }

            // スキャンしているタスク全てが完了次第戻ってくる
            await Task.WhenAll(scanTasks.ToArray());
        }

        /// <summary>
        /// Create the string acquired the list data of connected device
        /// </summary>
        public List<string> GetConnectedDeviceList()
        {
            List<string> list = new List<string>();

            foreach (KeyValuePair<string, object> pair in deviceDictionary)
            {
                list.Add(pair.Key);
            }

            return list;
        }

        /// <summary>
        /// Getting the device in the connected dictionary using the string obtained with GetConnectedDeviceList() for the key
        /// </summary>
        public object GetConnectedDeviceInstanceByKey(string key)
        {
            object instance = null;
            // An unknown key leaves instance null, so callers get null rather than an exception.
            deviceDictionary.TryGetValue(key, out instance);
            return instance;
        }

        /// <summary>
        /// Scan serial port device through specified serial port asynchronously
        /// </summary>
        private async Task PortScanAsync(string portName)
        {
            // Any exception, whether from an add-on or from Add on a duplicate key, is swallowed
            // so that one port cannot fault Task.WhenAll. That port is just left out of the list.
            try
            {
                await Task.Run(() =>
                {
                    // try to recognize any plugged in device
                    foreach (Type plug in serialDeviceModule)
                    {
                        // The object of the plugin type gets by instantiation.
                        ISerialPortDeviceDiscovery deviceInstance = instantiateDeviceObjectByType(plug);

                        // Check communications by function of every plug-in。
                        if (deviceInstance.DeviceIsRecognized(portName) == true)
                        {
                            // if ok, The dictionary registration of It is carried out。
                            string key = CreateKeyName(portName, deviceInstance);

                            // Several port tasks can add at the same time, and Dictionary is not
                            // thread-safe, so the lock is needed.
                            lock (deviceDictionary)
                            {
                                deviceDictionary.Add(key, deviceInstance);
                            }

                            // The first add-on that recognises the port wins, and later add-on
                            // types are not tried on that port.
                            break;
                        }
                    }
                });
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Check disconnection of all connected devices and clear the connecion dictionary.
        /// </summary>
        private void ResetDevicesAndClearDictionary()
        {
            // Each stored device is asked to reset before all entries are dropped.
            foreach (KeyValuePair<string, object> pair in deviceDictionary)
            {
                // object to instance
                ISerialPortDeviceDiscovery deviceInstance = pair.Value as ISerialPortDeviceDiscovery;

                // Check the communication of the connection device
                deviceInstance.ResetDevice();
            }

            // And empty the Dictionary
            deviceDictionary.Clear();
        }

        /// <summary>
        /// Create the key name composed of model information Serial Number and port
        /// </summary>
        private string CreateKeyName(string port, ISerialPortDeviceDiscovery deviceInstance)
        {
            // For example, name "Meter", serial "123" and port "COM3" give "Meter, 123, COM3". The
            // port part keeps keys from different ports distinct.
            return string.Format("{0}, {1}, {2}", deviceInstance.DisplayName, deviceInstance.DisplaySerialNumber, port);
        }


        /// <summary>
        /// The method which instantiate the object corresponding to the type of the plug-in
        /// </summary>
        private ISerialPortDeviceDiscovery instantiateDeviceObjectByType(Type type)
        {
            // A new object is made for each port and add-on, so each port task probes with its own
            // instance.
            return (ISerialPortDeviceDiscovery)Activator.CreateInstance(type);
        }




    }
}
