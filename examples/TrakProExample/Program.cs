/*
 * Example: reads a file of readings ("MM/dd/yyyy HH:mm:ss,value" a line), makes a test record of
 * them, writes its CSV export and PDF report into the output folder, then scans the serial ports
 * for devices with the plug-ins in the current folder and prints what it found.
 * Run it from its own output folder: dotnet TrakProExample.dll readings.txt <output folder>
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Ralrara.Data;
using Ralrara.Reporting.iTextSharpTest;
using SelvaBex;
using TrakPro;

namespace TrakProExample
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: TrakProExample <readings file> <output folder>");
                return 2;
            }

            List<DateTime> times = new List<DateTime>();
            List<double> values = new List<double>();
            foreach (string line in File.ReadAllLines(args[0]).Where(l => l.Trim().Length > 0))
            {
                string[] fields = line.Split(',');
                times.Add(DateTime.ParseExact(fields[0], "MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture));
                values.Add(double.Parse(fields[1], CultureInfo.InvariantCulture));
            }

            TestDataRecord record = new TestDataRecord();
            record.Name = Path.GetFileNameWithoutExtension(args[0]);
            record.TestStartTime = times.First();
            record.TestEndTime = times.Last();
            record.NumberOfDataPoints = values.Count;
            record.SampleTimeMilliseconds = times.Count > 1 ? (int)(times[1] - times[0]).TotalMilliseconds : 0;
            record.AddChannel(values.ToArray(), times.ToArray(), UnitOfMeasure.MilligramsPerCubicMeter, TypeOfMeasure.TwaMeasure, "Dust",
                              values.Average(), values.Min(), values.Max(), DateTime.MinValue, DateTime.MinValue, 1.0, record.TestStartTime);

            Directory.CreateDirectory(args[1]);
            ExportCSV csv = new ExportCSV(',', "1.0", CultureInfo.InvariantCulture);
            csv.AddTestDataRecord(record, false);
            string csvPath = Path.Combine(args[1], record.Name + ".csv");
            File.WriteAllText(csvPath, csv.GetCSVString());
            Console.WriteLine("CSV: " + csvPath);

            string pdfPath = Path.Combine(args[1], record.Name + ".pdf");
            Report report = new Report(pdfPath);
            report.AddReportHeader("TrakPro example", record.Name);
            report.AddTestHeader(record);
            report.AddTestStatistics(record, false);
            report.AddTestRawData(record, false);
            report.WritePdf();
            Console.WriteLine("Report: " + pdfPath);

            DeviceManager.Instance.ScanForDevicesAsync().Wait();
            List<string> devices = DeviceManager.Instance.GetConnectedDeviceList();
            Console.WriteLine("Serial devices found: " + devices.Count);
            foreach (string device in devices)
            {
                Console.WriteLine("  " + device);
            }
            return 0;
        }
    }
}
