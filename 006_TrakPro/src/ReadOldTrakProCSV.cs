using System.IO;
using System.Collections.Generic;
using System;
using Ralrara.Data;
using System.Windows;
using System.Globalization;

namespace TrakPro{
    public class ReadOldTrakProCSV
    {
        public static List<TestDataRecord> ReadOldCSV(string FileName)
        {
            List<TestDataRecord> lists = new List<TestDataRecord>();
            try
            {
                using StreamReader sr = File.OpenText(FileName);
                string my_string;
                my_string = sr.ReadLine();
                if (my_string == null)
                {
                    MessageBox.Show("File is corrupted");
                    return null;
                }
                sr.ReadLine();
                while ((my_string = sr.ReadLine()) != null)
                {
                    TestDataRecord TestDataRecord = new TestDataRecord();
                    TestDataRecord.InstrumentName = ((string)(my_string.Split(new char[] { ',' }).GetValue(1)));
                    TestDataRecord.ModelNumber = ((string)sr.ReadLine().Split(new char[] { ',' }).GetValue(1));
                    TestDataRecord.SerialNumber = ((string)sr.ReadLine().Split(new char[] { ',' }).GetValue(1));
                    my_string = sr.ReadLine();
                    if (my_string.StartsWith("Probe Model Number"))
                    {
                        sr.ReadLine();
                        TestDataRecord.Name = ((string)sr.ReadLine().Split(new char[] { ',' }).GetValue(1));
                    }
                    else
                    {
                        TestDataRecord.Name = ((string)my_string.Split(new char[] { ',' }).GetValue(1));
                    }
                    sr.ReadLine();

                    DateTime parse_date;
                    if(!DateTime.TryParseExact(((string)sr.ReadLine().Split(new char[] { ',' }).GetValue(1)) 
						+ "," + sr.ReadLine().Split(new char[] { ',' }).GetValue(1), 
						"MM/dd/yyyy,HH:mm:ss", CultureInfo.InvariantCulture, 
						DateTimeStyles.None, out parse_date))
                    {
                        MessageBox.Show("File is corrupted");
                        return null;
                    }
                    TestDataRecord.TestStartTime = parse_date;
					
                    string s = (string)sr.ReadLine().Split(new char[] { ',' }).GetValue(1);
                    TimeSpan duration;
                    try
                    {
                        duration = TimeSpan.ParseExact(s, "g", CultureInfo.InvariantCulture);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("File is corrupted");
                        return null;
                    }
                    TestDataRecord.TestEndTime = TestDataRecord.TestStartTime.Add(duration);

                    List<string> label_name = new List<string>();
                    List<string> unit_name = new List<string>();

                    while ((my_string = sr.ReadLine()) != null)
                    {
                        if (my_string.StartsWith("Date,Time"))
                        {
                            label_name.AddRange(my_string.Split(new char[] { ',' }));
                            my_string = sr.ReadLine();
                            unit_name.AddRange(my_string.Split(new char[] { ',' }));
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
                    while (!string.IsNullOrEmpty(my_string = sr.ReadLine()))
                    {
                        TimeStampedNumericValue value = new TimeStampedNumericValue();
                        string[] vals = my_string.Split(new char[] { ',' });
                        DateTime parse_date2;
                        if (!DateTime.TryParseExact(vals[0] + "," + vals[1], "MM/dd/yyyy,HH:mm:ss", CultureInfo.InvariantCulture,
                            DateTimeStyles.None, out parse_date2))
                        {
                            MessageBox.Show("File is corrupted");
                            return null;
                        }
                        value.Timestamp = parse_date2;
                        for (int i = 2; i < vals.Length; i++)
                        {
                            NumericValue nv = new NumericValue();
                            nv.Unit = getUnitType(label_name[i], unit_name[i]);
                            nv.Type = TypeOfMeasure.TwaMeasure;
                            nv.Name = label_name[i] + " " + unit_name[i];
                            if (nv.Unit == UnitOfMeasure.None)
                            {
                                Console.WriteLine("Unit not found for {0} {1}", label_name[i], unit_name[i]);
                            }
                            nv.Value = double.Parse(vals[i], CultureInfo.InvariantCulture);
                            value.ChannelValues.Add(nv);
                        }
                        TestDataRecord.DataPoints.Add(value);
                    }
                    lists.Add(TestDataRecord);
                }
            }
            catch (IOException ex)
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
            return lists;
        }
		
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
