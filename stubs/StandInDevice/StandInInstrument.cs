/*
 * Stand-in for an instrument on a serial port, which is a device outside this project. It runs in
 * SerialDevice's receiver role and answers the identify command with the model and serial number
 * it was started with, through SerialDevice's own receive path.
 */
using SelvaBex;

namespace StandInDevice
{
    public class StandInInstrument : SerialDevice
    {
        private readonly string model;
        private readonly string serialNumber;

        public StandInInstrument(string portName, string model, string serialNumber)
        {
            this.portName = portName;
            this.portRole = PortRole.Receiver;
            this.model = model;
            this.serialNumber = serialNumber;
        }

        protected override string ComposeResponse(string command)
        {
            return command == StandInDevice.IdentifyCommand ? model + "," + serialNumber : string.Empty;
        }
    }
}
