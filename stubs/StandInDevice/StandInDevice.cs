/*
 * Stand-in for an instrument's driver plug-in, which lies outside this project. The device scan
 * finds it in StandInDevice.dll and asks it, on each serial port, whether an instrument answers
 * there: it sends one identify command through SerialDevice and keeps the model and serial number
 * that the reply names.
 */
using SelvaBex;

namespace StandInDevice
{
    public class StandInDevice : SerialDevice, ISerialPortDeviceDiscovery
    {
        /// <summary>
        /// The command an instrument answers with "model,serial number".
        /// </summary>
        public const string IdentifyCommand = "ID?";

        public string DisplayName { get; private set; }

        public string DisplaySerialNumber { get; private set; }

        public bool DeviceIsRecognized(string portName)
        {
            PortName = portName;
            try
            {
                string response;
                if (OpenConnection() && ExecuteCommand(IdentifyCommand, out response))
                {
                    string[] identity = response.Split(',');
                    if (identity.Length == 2 && identity[0].Length > 0 && identity[1].Length > 0)
                    {
                        DisplayName = identity[0];
                        DisplaySerialNumber = identity[1];
                        return true;
                    }
                }
            }
            catch (DeviceException)
            {
            }

            CloseConnection();
            return false;
        }

        public void ResetDevice()
        {
            CloseConnection();
        }
    }
}
