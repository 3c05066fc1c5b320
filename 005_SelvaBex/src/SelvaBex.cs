/*
 * Wraps a serial port so that a subclass can either send CR-terminated commands and read back a
 * fixed number of reply lines, or answer lines that arrive on the port. It also defines a
 * DeviceException family that carries only the message of the underlying library error, and
 * interfaces for instruments, downloads, screen capture, device managers and port discovery.
 * OpenConnection builds a new SerialPort from the stored settings. In the Receiver role, incoming
 * data flows through OnDataReceived, CommandReceived, ComposeResponse and SendLine. In the Sender
 * role, callers use ExecuteCommand, which reads replies synchronously. A null serialPort means no
 * connection, and changing PortName closes the current one.
 */
#region Using Directives


using System;
using System.Windows;
using System.Collections.Generic;
using Ralrara.Data;
using System.IO.Ports;
using System.Threading;
using System.Threading.Tasks;



#endregion

namespace SelvaBex
{
  #region Exceptions

  /// <summary>
  /// ExecuteCommand throws this only after its read loop ends, when any line read was flagged by
  /// instrumentSentBusyResponse.
  /// </summary>
  public class DeviceBusyException : DeviceException
  {
    public DeviceBusyException()
      : base("Device is busy")
    {
    }
  }

  /// <summary>
  /// Wrapping code in this file passes on only the inner exception's message, so the original
  /// exception type and stack trace are lost.
  /// </summary>
  public class DeviceException : Exception
  {
    public DeviceException(string message)
      : base(message)
    {
    }
  }

  /// <summary>
  /// Used for a write timeout in ExecuteCommand and for an IOException while closing the port.
  /// </summary>
  public class DeviceIOException : DeviceException
  {
    public DeviceIOException(string message)
      : base(message)
    {
    }
  }

  /// <summary>
  /// ExecuteCommand throws this when Connected is false at the time of the call.
  /// </summary>
  public class DeviceNotConnectedException : DeviceException
  {
    public DeviceNotConnectedException()
      : base("Device not connected")
    {
    }
  }

  /// <summary>
  /// ExecuteCommand checks the token before each line read, so a ReadLine already in progress still
  /// runs until it gets a line or times out.
  /// </summary>
  public class DeviceOperationCancelledException : DeviceException
  {
    public DeviceOperationCancelledException(string message)
      : base(message)
    {
    }
  }

  public class DeviceProtocolException : DeviceException
  {
    public DeviceProtocolException()
      : base("Device communication protocol error.  Possible communication failure or firmware version incompatibility.")
    {
    }
  }

  #endregion

  public class SerialDevice
  {
    private const string NoResponse = "No response";

    /// <summary>
    /// These settings are read only in OpenConnection, so changing them has no effect on a port
    /// that is already open; readTimeout bounds each ReadLine in ExecuteCommand.
    /// </summary>
    protected string portName = "COM1";
    protected int baudRate = 9600;
    protected int readTimeout = 500;
    protected int writeTimeout = 500;
    protected int databits = 8;
    protected Handshake handshake = Handshake.None;
    protected Parity parity = Parity.None;
    protected StopBits stopBits = StopBits.One;

    /// <summary>
    /// Receiver subscribes to DataReceived; Sender reads replies synchronously in ExecuteCommand
    /// instead.
    /// </summary>
    protected enum PortRole
    {
      Sender,
      Receiver
    }

    protected SerialPort serialPort = null;
    /// <summary>
    /// Left unset, this field is Sender, because Sender is the enum's zero value.
    /// </summary>
    protected PortRole portRole;

    public event EventHandler ConnectionStatusChanged;


    /// <summary>
    /// Becomes the port's NewLine, so WriteLine appends a CR and ReadLine waits for one.
    /// </summary>
    protected string CR = "\r";


    /// <summary>
    /// Protected, so only subclasses can create instances.
    /// </summary>
    protected SerialDevice()
    { }

    public string PortName
    {
      get
      {
        return portName;
      }
      // Closing here makes the next OpenConnection use the new name; the port is not reopened
      // automatically.
      set
      {
        CloseConnection();
        portName = value;
      }
    }

    public static String[] GetPortNames()
    {
      return SerialPort.GetPortNames();
    }

    /// <summary>
    /// Returns false when the port is in use or access is denied twice; any other failure is
    /// rethrown as DeviceException.
    /// </summary>
    public bool OpenConnection()
    {
      bool comOpenSuccessful = false;
      string selectedComPort = portName;


      // With the base CloseConnection, serialPort is null afterward, so the null check below
      // passes; when a port was open, closing also costs a 250 ms sleep.
      CloseConnection();


      if (serialPort == null)
      {
        try
        {
          serialPort = new SerialPort(selectedComPort, baudRate,
                                       parity, databits, stopBits);
          serialPort.ReadTimeout = readTimeout;
          serialPort.WriteTimeout = writeTimeout;
          serialPort.Handshake = this.handshake;
          serialPort.NewLine = CR;
          serialPort.Open();


          if (this.portRole == PortRole.Receiver)
            serialPort.DataReceived += SerialPortDataReceived;


          serialPort.PinChanged += SerialPortPinChanged;


          comOpenSuccessful = true;

          // Runs after the port is open and its handlers are attached, so overrides can talk to
          // the device.
          OnPortOpened();
        }
        catch (System.IO.IOException)
        {
          // generated when port is already open by another process
          this.serialPort = null;
          comOpenSuccessful = false;
        }
        catch (System.UnauthorizedAccessException)
        {
          // try opening one more time; generated on open when calibrating concurrently in another thread
          try
          {
            // serialPort was already assigned before the first Open failed, so the same object is
            // retried once. If this second attempt is denied again, the closed object stays
            // assigned and Connected reads false.
            this.serialPort.Open();

            if (this.portRole == PortRole.Receiver)
              serialPort.DataReceived += SerialPortDataReceived;

            serialPort.PinChanged += SerialPortPinChanged;

            comOpenSuccessful = true;

            OnPortOpened();
          }
          catch (System.IO.IOException)
          {
            // generated when port is already open by another process
            this.serialPort = null;
            comOpenSuccessful = false;
          }
          catch (System.UnauthorizedAccessException)
          {
            comOpenSuccessful = false;
          }
        }
        catch (Exception e)
        {
          comOpenSuccessful = false;
          throw new DeviceException(e.Message);
        }
      }


      return comOpenSuccessful;
    }

    protected virtual void OnPortOpened()
    { }

    public bool Connected
    {
      get
      {
        // Both checks are needed: after a failed retry, the object can exist while the port is
        // closed.
        return ((this.serialPort != null) &&
                 this.serialPort.IsOpen);
      }
    }

    /// <summary>
    /// If Close throws an IOException, serialPort keeps its value and the sleep is skipped.
    /// </summary>
    public virtual void CloseConnection()
    {
      if (serialPort != null)
      {
        try
        {
          this.serialPort.Close();
        }
        catch (System.IO.IOException e)
        {
          throw (new DeviceIOException(e.Message));
        }
        serialPort = null;


        System.Threading.Thread.Sleep(250);
      }
    }

    protected void ClearAllPortData()
    {
      // Both buffers are discarded only when input is waiting; pending output alone is left
      // untouched.
      if (this.Connected && this.serialPort.BytesToRead > 0)
      {
        try
        {
          serialPort.DiscardInBuffer();
          serialPort.DiscardOutBuffer();
        }
        catch (InvalidOperationException e)
        {
          throw new DeviceException(e.Message);
        }
        catch (Exception e)
        {
          throw new DeviceException(e.Message);
        }
      }
    }

    /// <summary>
    /// Single-line wrapper: on a timeout it returns false with an empty string, while exceptions
    /// pass through unchanged.
    /// </summary>
    protected virtual bool ExecuteCommand(string commandString, out string responseString)
    {
      string[] resp = new string[1];
      bool success = false;


      if (this.ExecuteCommand(commandString, out resp, 1))
      {
        responseString = resp[0];
        success = true;
      }
      else
      {
        // didn't get a response
        responseString = string.Empty;
      }
      return success;
    }

    protected virtual bool ExecuteCommand(string commandString, out string[] responseArray, int responseLines = 1)
    {
      // A default CancellationToken never signals, so this overload cannot be cancelled and
      // reports no progress.
      return this.ExecuteCommand(commandString, out responseArray, new CancellationToken(), null, responseLines);
    }

    protected virtual bool ExecuteCommand(string commandString, out string[] responseArray, CancellationToken cancellationToken, IProgress<int> testDataProgress, int responseLines = 1)
    {

      // Runs before the connection check; ClearAllPortData checks Connected itself and does
      // nothing on a closed port.
      ClearAllPortData();


      responseArray = new string[responseLines];
      if (!Connected)
        throw new DeviceNotConnectedException();

      bool success = true;
      try
      {
        this.serialPort.WriteLine(commandString);
      }
      catch (TimeoutException e)
      {
        Console.WriteLine("** executeCommand: write Timeout");
        success = false;
        throw new DeviceIOException(e.Message);
      }
      catch (Exception e)
      {
        Console.WriteLine("** executeCommand: " + e.Message);
        success = false;
        throw new DeviceException(e.Message);
      }

      // Busy lines are only flagged, so the rest of the expected lines are still read off the port
      // before DeviceBusyException is thrown.
      bool instrumentBeganToRespondBusy = false;
      if (success)
      {
        int lineCounter = 0;
        do
        {
          if (cancellationToken.IsCancellationRequested)
          {
            throw new DeviceOperationCancelledException("Operation Cancelled");
          }

          try
          {
            // A timeout leaves this slot and all later ones null, sets success to false and ends
            // the loop, so the method returns false with a partial array.
            responseArray[lineCounter] = this.serialPort.ReadLine();
            if (instrumentSentBusyResponse(responseArray[lineCounter]))
            {
              instrumentBeganToRespondBusy = true;
            }
            lineCounter++;
            System.Threading.Thread.Sleep(1);
          }
          catch (TimeoutException)
          {
            Console.WriteLine("** executeCommand: read response Timeout");
            success = false;
          }
          catch (InvalidOperationException e)
          {
            Console.WriteLine("** executeCommand: ReadLine InvalidOperationException - " + e.Message);
            success = false;
            throw new DeviceException(e.Message);
          }
          catch (Exception e)
          {
            success = false;
            throw new DeviceException(e.Message);
          }


          // Has the caller provided a device test progress reporter object?
          if (testDataProgress != null)
          {
            // compute percent done
            int percentDone = (int)Math.Floor(((float)lineCounter / responseLines) * 100);


            // report progress to the caller
            // enforce a max percentage of 100 since there are some conditions where percent done might be computed
            // to be slightly greater than 100% (95 records is an example that causes a computed 101% value)
            testDataProgress.Report((Math.Min(100, percentDone)));
          }


          // loop until we got all of the response that will be sent
        } while (success && 
                (lineCounter < responseLines));
      }


      // Busy takes precedence over a read timeout: once any line was flagged, the method throws
      // instead of returning false.
      if (instrumentBeganToRespondBusy)
      {
        throw new DeviceBusyException();
      }


      return success;
    }

    /// <summary>
    /// The base class never reports busy; a subclass overrides this to recognise its device's busy
    /// reply.
    /// </summary>
    protected virtual bool instrumentSentBusyResponse(string responseString)
    { return false; }

    /// <summary>
    /// The event fires only while carrier detect is held, so a CD drop raises nothing.
    /// </summary>
    protected virtual void OnConnectionStatusChanged()
    {
      if (this.serialPort.CDHolding)
      {
        if (ConnectionStatusChanged != null)
        {
          ConnectionStatusChanged(this, new EventArgs());
        }
      }
    }

    protected virtual void SendLine(SerialPort sp, string commandString)
    {
      // An empty command sends nothing, and a write timeout is only logged, so the caller gets no
      // signal that the reply was lost.
      if (sp != null)
      {
        if (Connected && commandString != String.Empty)
        {
          try
          {
            this.serialPort.WriteLine(commandString);
          }
          catch (TimeoutException e)
          {
            Console.WriteLine(e.Message);
          }
          catch (ArgumentNullException)
          {
          }
          catch (InvalidOperationException e)
          {
            throw new DeviceException(e.Message);
          }
        }
      }
    }

    protected virtual void OnDataReceived(SerialPort sp)
    {
      CommandReceived(sp);
    }

    /// <summary>
    /// Reads one CR-terminated line, logs it, builds a reply and sends it back. A read timeout
    /// drops the incoming data silently.
    /// </summary>
    protected virtual void CommandReceived(SerialPort sp)
    {
      string command = String.Empty;
      try
      {
        command = sp.ReadLine();
      }
      catch (TimeoutException)
      {
        Console.WriteLine("CommandReceived(): Time out reading line from port.");
        return;
      }
      catch (Exception e)
      {
        throw new DeviceException(e.Message);
      }


      Console.WriteLine("Data Received:");
      Console.Write(command);


      string commandResponseString = ComposeResponse(command);
      SendLine(sp, commandResponseString);
    }

    protected virtual string ComposeResponse(string command)
    {
      // The base class replies with an empty string, which SendLine skips, so a receiver without
      // an override answers nothing.
      string response = String.Empty;


      return response;
    }

    void SerialPortPinChanged(object sender, SerialPinChangedEventArgs e)
    {
      // Only carrier-detect changes are forwarded; other pin changes are ignored.
      if (e.EventType == SerialPinChange.CDChanged)
      {
        OnConnectionStatusChanged();
      }
    }

    void SerialPortDataReceived(object sender, SerialDataReceivedEventArgs e)
    {
      // Called by SerialPort on its own event thread, not on the caller's thread.
      OnDataReceived((SerialPort)sender);
    }
  }

  /// <summary>
  /// Contract for an instrument: identity and status properties, connect and disconnect, test list
  /// and test data download, live readings, and UI elements for configuration and icons.
  /// </summary>
  public interface ISelvaBex
  {
    bool InstrumentOnline { get; }
    bool InstrumentBusy { get; }

    string ModelNumber { get; }
    string SerialNumber { get; }
    string InstrumentName { get; } // this is the user-visible string, which is stored in the instrument and assigned by the end user

    string VersionID { get; } // firmware version

    int NumberOfTests { get; }
    DateTime LastFactoryCalibration { get; }



    // open serialPortConnection
    bool OpenConnection();

    // get the real time clock value from the instrument
    DateTime GetRealTimeClockValue();

    // close connection to instrument
    void CloseConnection();


    /// <summary>
    /// The other overloads fetch data for tests chosen from this list, by index or by record.
    /// </summary>
    List<TestDataRecord> GetTestList();

    // get data from all selected tests - blocking (not using async/await)
    List<TestDataRecord> GetSelectedTestData(int[] selectedTests);

    // get data from all selected tests - non-blocking (async and await)
    Task<List<TestDataRecord>> GetSelectedTestDataAsync(
                                      TestDataRecord[] selectedTests,
                                      IProgress<TestDataRecord> testDownloadCompleteProgress,
                                      CancellationToken cancellationToken,
                                      IProgress<int> testDataProgress);


    TestDataRecord GetSelectedTestData(int selectedTestIndex);

    MetadataDictionary DeviceMetadata { get; }

    double GetCurrentReading(int channel);


    // CreateConfigurationUserControl windows needed explicit invocation - user doesn't have direct control
    bool OpenConfigurationWindow();

    // -- CreateConfigurationUserControl dislpay control - - end user has control (alter size & position - maximize if desired)
    FrameworkElement CreateConfigurationUserControl();

    FrameworkElement GetDeviceIcon();
    FrameworkElement GetDeviceThumbnail();  // for flyout desktop menu

    void DestroyConfigurationUserControl();

  }


  public interface ISelvaBexDownloadControl
  {
    /// <summary>
    /// Lets a download hand over each TestDataRecord as it arrives, instead of waiting for the full
    /// list.
    /// </summary>
    Action<TestDataRecord> TestDataRecordReceivedCallback
    {
      get;
      set;
    }

    // Should only be used for devices that support unlimited test records per file.  (Currently only used in the TRE)
    Func<TestDataRecord, bool> RecordIsAlreadyOpen
    {
      get;
      set;
    }
  }


  public interface ISelvaBexScreenCap
  {
    /// <summary>
    /// Returns the captured screen as an array of strings.
    /// </summary>
    string[] GetScreenCap();
  }


  public interface IDeviceManager
  {
    /// <summary>
    /// Looks up a connected device by a key; the key list comes from GetConnectedDeviceList, and
    /// ScanForDevicesAsync is what fills it.
    /// </summary>
    object GetConnectedDeviceInstanceByKey(string key);
    List<string> GetConnectedDeviceList();


    Task ScanForDevicesAsync();
  }

  public interface ISerialPortDeviceDiscovery
  {
    /// <summary>
    /// Tests a single port by name; the display properties describe the device found there.
    /// </summary>
    bool DeviceIsRecognized(string portName);
    void ResetDevice();

    string DisplayName { get; }
    string DisplaySerialNumber { get; }
  }
}
