/*
 * Holds the settings of one logging program (its name, interval, start options, test length and
 * test count) and estimates from them what percentage of a 50000-byte store the logged samples
 * would fill.
 */
using System;

namespace SelvaBex.Am5xx
{
    public class LoggingProgramProperties
  {
    readonly int programNumber;
    private string programNameTitle = "Program";

    public LoggingProgramProperties()
      {
      programNumber = 0;
      // ProgramName IS supposed to be null if 0...
      }

    public LoggingProgramProperties(int ProgramNumber)
      {
      programNumber = ProgramNumber;
      // For example, program 3 gets the name "Program 3".
      ProgramName = string.Format("{0} {1}", programNameTitle, ProgramNumber);
      }

    public string ProgramName { get; set; }
    public TimeSpan LoggingInterval { get; set; }
    public bool StartOnSpecificDate { get; set; }
    public bool StartAtSpecificTime { get; set; }
    public DateTime StartDateAndTime { get; set; }
    public TimeSpan TestLength { get; set; }
    public int NumberOfTests { get; set; }
    public TimeSpan TimeBetweenTests { get; set; }

    public int PercentMemoryRequired
      {
      get
        {
          int percentMemoryRequired = 0;
          double bytesAvailable = 50000;
          if (LoggingInterval.TotalSeconds > 0)
            {
              // Each sample counts as one byte: test length over interval, times tests, e.g. 3600
              // s / 10 s * 5 = 1800.
              double numberOfBytes = TestLength.TotalSeconds / LoggingInterval.TotalSeconds * NumberOfTests;
              // Rounds up, so 1800 / 50000 * 100 = 3.6 gives 4; a zero interval skips this and
              // leaves 0.
              percentMemoryRequired = (int)Math.Ceiling((100 * (numberOfBytes / bytesAvailable)));
            }
          return percentMemoryRequired;
        }
      }

    public bool IsValid
      {
      get
      {
        return Validate();
      }
    }

      private bool Validate()
      {
          return true;
      }

  }

   
}
