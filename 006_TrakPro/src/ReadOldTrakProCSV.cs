/*
 * Parses a comma-separated export into test records. After a first line and one skipped line, each
 * record is a run of label,value header lines, a column-label row beginning "Date,Time", a unit
 * row, and data rows ending at an empty line. Every header value is taken from the second comma
 * field, and each data column becomes a numeric value whose unit is looked up from the unit row.
 * Any parse failure shows a message box and returns null instead of a partial list.
 */
using System.IO;
using System.Collections.Generic;
using System;
using Ralrara.Data;
using System.Windows;
using System.Globalization;

namespace TrakPro{
    public class ReadOldTrakProCSV
    {
        /// <summary>
        /// Returns every record read, or null after showing "File is corrupted", so callers must
        /// treat null as failure. Fields are split on every comma without quote handling, and dates
        /// and numbers are read with the invariant culture.
        /// </summary>
        public static List<TestDataRecord> ReadOldCSV(string FileName)
        {
            List<TestDataRecord> records = new List<TestDataRecord>();
            try
            {
                using StreamReader sr = File.OpenText(FileName);
                string line = sr.ReadLine();
                // An empty file has no first line.
                if (line == null)
                {
                    MessageBox.Show("File is corrupted");
                    return null;
                }
                // Skips the line after the first one; the loop then treats each following line as
                // a record's instrument-name line.
                sr.ReadLine();
                while ((line = sr.ReadLine()) != null)
                {
                    TestDataRecord record = new TestDataRecord();
                    record.InstrumentName = line.Split(new char[] { ',' })[1];
                    record.ModelNumber = sr.ReadLine().Split(new char[] { ',' })[1];
                    record.SerialNumber = sr.ReadLine().Split(new char[] { ',' })[1];
                    line = sr.ReadLine();
                    // When a probe model line is present, it and the next line are skipped, and
                    // the test name comes from the line after them.
                    if (line.StartsWith("Probe Model Number"))
                    {
                        sr.ReadLine();
                        record.Name = sr.ReadLine().Split(new char[] { ',' })[1];
                    }
                    else
                    {
                        record.Name = line.Split(new char[] { ',' })[1];
                    }
                    // Skips the line between the test name and the start date.
                    sr.ReadLine();

                    DateTime startTime;
                    // The start date and start time lines are joined with a comma and parsed as
                    // one value in month/day/year, 24-hour form.
                    if(!DateTime.TryParseExact(sr.ReadLine().Split(new char[] { ',' })[1] 
						+ "," + sr.ReadLine().Split(new char[] { ',' })[1], 
						"MM/dd/yyyy,HH:mm:ss", CultureInfo.InvariantCulture, 
						DateTimeStyles.None, out startTime))
                    {
                        MessageBox.Show("File is corrupted");
                        return null;
                    }
                    record.TestStartTime = startTime;
					
                    string s = sr.ReadLine().Split(new char[] { ',' })[1];
                    TimeSpan duration;
                    try
                    {
                        // The "g" TimeSpan format makes days optional, so "1:02:03:04" is one day,
                        // two hours, three minutes and four seconds.
                        duration = TimeSpan.ParseExact(s, "g", CultureInfo.InvariantCulture);
                    }
                    catch (Exception)
                    {
                        MessageBox.Show("File is corrupted");
                        return null;
                    }
                    // The end time is derived, because the file stores only the start and the
                    // duration.
                    record.TestEndTime = record.TestStartTime.Add(duration);

                    List<string> label_name = new List<string>();
                    List<string> unit_name = new List<string>();

                    // Skips lines until the column-label row; if the file ends first, line is
                    // null, the data loop reads nothing and the record is kept without data
                    // points.
                    while ((line = sr.ReadLine()) != null)
                    {
                        if (line.StartsWith("Date,Time"))
                        {
                            label_name.AddRange(line.Split(new char[] { ',' }));
                            line = sr.ReadLine();
                            unit_name.AddRange(line.Split(new char[] { ',' }));
                            break;
                        }
                    }

                    if (label_name == null)
                    {
                        break;
                    }
                    if (unit_name == null)
                    {
                        break;
                    }
                    // Data rows end at an empty line or at end of file; the empty line is
                    // consumed, so the next read is the next record's first line.
                    while (!string.IsNullOrEmpty(line = sr.ReadLine()))
                    {
                        TimeStampedNumericValue value = new TimeStampedNumericValue();
                        string[] vals = line.Split(new char[] { ',' });
                        DateTime timestamp;
                        if (!DateTime.TryParseExact(vals[0] + "," + vals[1], "MM/dd/yyyy,HH:mm:ss", CultureInfo.InvariantCulture,
                            DateTimeStyles.None, out timestamp))
                        {
                            MessageBox.Show("File is corrupted");
                            return null;
                        }
                        value.Timestamp = timestamp;
                        // Columns 0 and 1 hold date and time; column i uses label i and unit i, so
                        // a row longer than the label row raises ArgumentOutOfRangeException,
                        // which is caught below.
                        for (int i = 2; i < vals.Length; i++)
                        {
                            NumericValue nv = new NumericValue();
                            nv.Unit = getUnitType(label_name[i], unit_name[i]);
                            nv.Type = TypeOfMeasure.TwaMeasure;
                            nv.Name = label_name[i] + " " + unit_name[i];
                            // Unknown units are kept as None and only logged to the console.
                            if (nv.Unit == UnitOfMeasure.None)
                            {
                                Console.WriteLine("Unit not found for {0} {1}", label_name[i], unit_name[i]);
                            }
                            // Non-numeric text throws FormatException, which the outer catch turns
                            // into the corrupted-file result.
                            nv.Value = double.Parse(vals[i], CultureInfo.InvariantCulture);
                            value.ChannelValues.Add(nv);
                        }
                        record.DataPoints.Add(value);
                    }
                    records.Add(record);
                }
            }
            catch (IOException)
            {
                Console.WriteLine("IO Exception");
                MessageBox.Show("File is corrupted");
                return null;
            }
            catch (Exception ex) when (ex is NullReferenceException || ex is FormatException || ex is IndexOutOfRangeException || ex is ArgumentOutOfRangeException)
            {
                // A truncated record or a value that is no number
                MessageBox.Show("File is corrupted");
                return null;
            }
            return records;
        }
		
		/// <summary>
		/// Maps the unit text by exact, case-sensitive match; the label argument does not change
		/// the result, and any other text gives None.
		/// </summary>
		private static UnitOfMeasure getUnitType(string type, string unit)
		{
			switch (unit)
			{
				case "ppm":
					return UnitOfMeasure.PartsPerMillion;
				case "deg F":
					return UnitOfMeasure.DegreesF;
				case "%rh":
					return UnitOfMeasure.RelativeHumidity;
				case "inHg":
					return UnitOfMeasure.BarometricPressure;
				case "cmH2O":
					return UnitOfMeasure.StaticPressure;
				case "ppb":
					return UnitOfMeasure.PartsPerBillion;
				case "m3/sec":
					return UnitOfMeasure.CubicMetersPerSecond;
				case "m/s":
					return UnitOfMeasure.MetersPerSecond;
				case "deg C":
					return UnitOfMeasure.DegreesC;
				case "kPa":
					return UnitOfMeasure.KiloPascals;
                case "mg/m^3":
                    return UnitOfMeasure.MilligramsPerCubicMeter;
				default:
					return UnitOfMeasure.None;
			}
		}
        public ReadOldTrakProCSV() { }
    }
}
