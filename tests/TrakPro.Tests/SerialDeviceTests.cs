using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using SelvaBex;
using StandInDevice;
using Xunit;

namespace TrakPro.Tests
{
    public class SerialDeviceTests
    {
        /// <summary>
        /// Two pseudo-terminals joined by socat, standing for two serial ports and their cable.
        /// </summary>
        static Process PortPair(out string first, out string second)
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            first = Path.Combine(folder, "ttyA");
            second = Path.Combine(folder, "ttyB");
            Process socat = Process.Start(new ProcessStartInfo("socat", string.Format("-d -d pty,raw,echo=0,link={0} pty,raw,echo=0,link={1}", first, second)) { UseShellExecute = false, RedirectStandardError = true });
            // The ports are ready once socat has set both up and starts passing data.
            string line;
            while ((line = socat.StandardError.ReadLine()) != null && !line.Contains("starting data transfer loop"))
            {
            }
            return socat;
        }

        [Fact]
        public void The_stand_in_driver_recognises_the_stand_in_instrument_at_the_other_end()
        {
            string driverPort, instrumentPort;
            using (Process socat = PortPair(out driverPort, out instrumentPort))
            using (Process instrument = Process.Start(new ProcessStartInfo("dotnet", string.Format("\"{0}\" {1} AM520 SN-1234", Path.Combine(AppContext.BaseDirectory, "StandInDevice.dll"), instrumentPort)) { UseShellExecute = false, RedirectStandardOutput = true }))
            {
                StandInDevice.StandInDevice device = new StandInDevice.StandInDevice();
                try
                {
                    // The stand-in program answers once it says so.
                    Assert.Contains("answers on", instrument.StandardOutput.ReadLine());
                    Assert.True(device.DeviceIsRecognized(driverPort));
                    Assert.Equal("AM520", device.DisplayName);
                    Assert.Equal("SN-1234", device.DisplaySerialNumber);
                    Assert.True(device.Connected);
                    device.ResetDevice();
                    Assert.False(device.Connected);
                }
                finally
                {
                    instrument.Kill();
                    socat.Kill();
                }
            }
        }

        [Fact]
        public void A_port_where_nothing_answers_is_not_recognised_and_is_left_closed()
        {
            string driverPort, silentPort;
            using (Process socat = PortPair(out driverPort, out silentPort))
            {
                StandInDevice.StandInDevice device = new StandInDevice.StandInDevice();
                Assert.False(device.DeviceIsRecognized(driverPort));
                Assert.False(device.Connected);
                Assert.Null(device.DisplayName);
                socat.Kill();
            }
        }

        [Fact]
        public async Task A_scan_without_serial_ports_lists_nothing_and_a_second_scan_starts_empty()
        {
            await DeviceManager.Instance.ScanForDevicesAsync();
            Assert.Empty(DeviceManager.Instance.GetConnectedDeviceList());
            Assert.Null(DeviceManager.Instance.GetConnectedDeviceInstanceByKey("AM520, SN-1234, COM1"));
            await DeviceManager.Instance.ScanForDevicesAsync();
            Assert.Empty(DeviceManager.Instance.GetConnectedDeviceList());
        }
    }
}
