/*
 * Tests serial instrument drivers over a virtual cable that socat builds from two
 * pseudo-terminals. PortPair starts socat and waits until it reports its data loop. One end goes
 * to the driver under test; the other goes to the StandInDevice program, to a task that sends one
 * reply, or to nothing. The cases check device recognition, command execution with line counting
 * and progress, busy replies, cancellation, an unopened port, and a DeviceManager scan that finds
 * nothing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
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
            // A new temp folder for each pair keeps the link names ttyA and ttyB from clashing
            // between tests.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            first = Path.Combine(folder, "ttyA");
            second = Path.Combine(folder, "ttyB");
            // "-d -d" makes socat log its set-up on stderr, which the loop below reads. raw with
            // echo=0 passes bytes through unchanged and unechoed.
            Process socat = Process.Start(new ProcessStartInfo("socat", string.Format("-d -d pty,raw,echo=0,link={0} pty,raw,echo=0,link={1}", first, second)) { UseShellExecute = false, RedirectStandardError = true });
            // The ports are ready once socat has set both up and starts passing data.
            string line;
            // If socat exits first, ReadLine returns null and the loop ends anyway.
            while ((line = socat.StandardError.ReadLine()) != null && !line.Contains("starting data transfer loop"))
            {
            }
            return socat;
        }

        [Fact]
        public void The_stand_in_driver_recognises_the_stand_in_instrument_at_the_other_end()
        {
            string driverPort, instrumentPort;
            // The instrument program gets the far port, a model and a serial number, which the
            // driver later reports as DisplayName and DisplaySerialNumber.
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
                    // ResetDevice leaves the device disconnected.
                    device.ResetDevice();
                    Assert.False(device.Connected);
                }
                finally
                {
                    // Killing the processes in finally stops both even when an assert fails,
                    // before using disposes them.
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
                // Nothing runs at the far end, so recognition fails, the device is not left
                // connected and no name is set.
                Assert.False(device.DeviceIsRecognized(driverPort));
                Assert.False(device.Connected);
                Assert.Null(device.DisplayName);
                socat.Kill();
            }
        }

        /// <summary>
        /// A driver whose instrument answers "BUSY" while it is busy.
        /// </summary>
        class Driver : SerialDevice
        {
            public Driver(string portName)
            {
                // Stores the port in the base class's portName field.
                this.portName = portName;
            }

            public bool Ask(string command, int lines, out string[] response, CancellationToken cancellation, IProgress<int> progress)
            {
                // Passes the expected line count to the base ExecuteCommand. As shown below, it
                // returns false when fewer lines arrive than requested.
                return ExecuteCommand(command, out response, cancellation, progress, lines);
            }

            protected override bool instrumentSentBusyResponse(string responseString)
            {
                // A reply that matches here makes the base class throw DeviceBusyException, as the
                // busy case below shows.
                return responseString == "BUSY";
            }
        }

        /// <summary>
        /// The far end of the cable: waits for one command line, then sends the reply. It runs on a
        /// thread of its own, since the thread pool may start a task later than the read time-out.
        /// </summary>
        static Task Answer(string port, string reply)
        {
            return Task.Factory.StartNew(() =>
            {
                using (FileStream far = new FileStream(port, FileMode.Open, FileAccess.ReadWrite))
                {
                    // Reads and discards the command up to its closing carriage return, so the
                    // reply is sent only after the whole command has arrived.
                    while (far.ReadByte() != '\r')
                    {
                    }
                    // Each reply line ends in \r.
                    byte[] bytes = System.Text.Encoding.ASCII.GetBytes(reply);
                    far.Write(bytes, 0, bytes.Length);
                    far.Flush();
                }
            }, TaskCreationOptions.LongRunning);
        }

        [Fact]
        public void A_command_reads_every_response_line_with_progress_and_refuses_busy_cancelled_or_unconnected()
        {
            string driverPort, farPort;
            using (Process socat = PortPair(out driverPort, out farPort))
            {
                Driver driver = new Driver(driverPort);
                string[] response;
                // Before OpenConnection, a command throws DeviceNotConnectedException instead of
                // returning false.
                Assert.Throws<DeviceNotConnectedException>(() => driver.Ask("LOG?", 1, out response, CancellationToken.None, null));
                Assert.True(driver.OpenConnection());

                List<int> reported = new List<int>();
                // Three lines answer a three-line request, and progress is reported per line as a
                // whole percent: 33, 66, 100.
                Task far = Answer(farPort, "1.5\r2.5\r3.5\r");
                Assert.True(driver.Ask("LOG?", 3, out response, CancellationToken.None, new ProgressRecorder(reported)));
                far.Wait();
                Assert.Equal(new[] { "1.5", "2.5", "3.5" }, response);
                Assert.Equal(new[] { 33, 66, 100 }, reported);

                // One line in answer to a two-line request makes Ask return false rather than
                // throw.
                far = Answer(farPort, "1.5\r");
                Assert.False(driver.Ask("LOG?", 2, out response, CancellationToken.None, null));
                far.Wait();

                far = Answer(farPort, "BUSY\r");
                Assert.Throws<DeviceBusyException>(() => driver.Ask("LOG?", 1, out response, CancellationToken.None, null));
                far.Wait();

                far = Answer(farPort, "");
                // An already-cancelled token makes the command throw
                // DeviceOperationCancelledException.
                Assert.Throws<DeviceOperationCancelledException>(() => driver.Ask("LOG?", 1, out response, new CancellationToken(true), null));
                far.Wait();
                driver.CloseConnection();
                socat.Kill();
            }
        }

        /// <summary>
        /// Records progress as it is reported, on the reporting thread.
        /// </summary>
        class ProgressRecorder : IProgress<int>
        {
            /// <summary>
            /// The caller's list, added to on whichever thread reports.
            /// </summary>
            private readonly List<int> reported;

            public ProgressRecorder(List<int> reported)
            {
                this.reported = reported;
            }

            public void Report(int value)
            {
                reported.Add(value);
            }
        }

        [Fact]
        public async Task A_scan_without_serial_ports_lists_nothing_and_a_second_scan_starts_empty()
        {
            // DeviceManager.Instance is shared, so the second scan checks that a new scan does not
            // keep results from the first.
            await DeviceManager.Instance.ScanForDevicesAsync();
            Assert.Empty(DeviceManager.Instance.GetConnectedDeviceList());
            // A lookup by key gives null when the scan found nothing.
            Assert.Null(DeviceManager.Instance.GetConnectedDeviceInstanceByKey("AM520, SN-1234, COM1"));
            await DeviceManager.Instance.ScanForDevicesAsync();
            Assert.Empty(DeviceManager.Instance.GetConnectedDeviceList());
        }
    }
}
