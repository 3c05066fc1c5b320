/*
 * Tests that the CSV export writes a test record as a header block, per-channel statistics,
 * calibration details and a timestamped data table, comparing the exact text line by line. Each
 * test builds a record through Record, which adds fixed instrument and test fields to a record of
 * the values 1, 2 and 3 from DataTests.Record. Export runs that one record through ExportCSV and
 * splits the result into lines. The cases cover culture-dependent number formatting, microgram
 * scaling, the secondary channel block and the TWA of a short test.
 */
using System;
using System.Globalization;
using System.Linq;
using Ralrara.Data;
using Xunit;

namespace TrakPro.Tests
{
    public class ExportCsvTests
    {
        /// <summary>
        /// Fixed names and numbers make the header lines comparable as exact text; 60000 ms is one
        /// minute, which the header shows as the "01:00" log interval.
        /// </summary>
        static TestDataRecord Record(TimeSpan length)
        {
            TestDataRecord record = DataTests.Record(length, 1, 2, 3);
            record.InstrumentName = "Lab monitor";
            record.ModelNumber = "AM520";
            record.SerialNumber = "12345";
            record.Name = "Test 1";
            record.Description = "Shift";
            record.SampleTimeMilliseconds = 60000;
            // This name comes out as the "Cal name:" line of the first calibration block.
            record.ChannelStatistics[0].SetCalFactorName("Dust cal");
            return record;
        }

        /// <summary>
        /// With no culture given, the invariant culture makes "." the decimal separator. Splitting
        /// on Environment.NewLine with StringSplitOptions.None keeps empty lines, and the expected
        /// output uses these to separate blocks.
        /// </summary>
        static string[] Export(TestDataRecord record, bool microGrams, CultureInfo culture = null, char delimiter = ',')
        {
            ExportCSV export = new ExportCSV(delimiter, "1.0", culture ?? CultureInfo.InvariantCulture);
            export.AddTestDataRecord(record, microGrams);
            return export.GetCSVString().Split(new[] { Environment.NewLine }, StringSplitOptions.None);
        }

        [Fact]
        public void Export_writes_the_header_statistics_calibration_and_data_of_a_test()
        {
            // Skip(2) passes over the version banner and the line after it, so the 33 compared
            // lines start at the instrument name.
            string[] lines = Export(Record(TimeSpan.FromHours(1)), false);

            Assert.Equal("TrakPro Version 1.0 ASCII Data File", lines[0]);
            // Average 2.000 is the mean of 1, 2 and 3. The minimum is at the first sample,
            // 14:00:00, and the maximum at the third, 14:02:00, one minute apart per sample. The
            // TWA of 0.250 matches the 2.000 average times the one-hour length divided by eight
            // hours.
            Assert.Equal(new[]
            {
                "Instrument Name:,Lab monitor", "Model Number:,AM520", "Serial Number:,12345", "Test Name:,Test 1",
                "Start Date:,03/05/2024", "Start Time:,14:00:00", "Duration (dd:hh:mm:ss):,00:01:00:00",
                "Log Interval (mm:ss):,01:00", "Number of points:,3", "Description:,Shift", "",
                "Statistics Channel: ,MC", ",Units:,mg/m^3", ",Average:,2.000", ",Minimum:,1.000",
                ",Time of Minimum:,14:00:00", ",Date of Minimum:,03/05/2024", ",Maximum:,3.000",
                ",Time of Maximum:,14:02:00", ",Date of Maximum:,03/05/2024", "", ",TWA:,0.250", "",
                "Calibration Sensor: ,Dust", ",Cal factor:,1.50", ",Cal date:,03/05/2024", ",Cal name:,Dust cal", "",
                "Date,Time,MC", "MM/dd/yyyy,HH:mm:ss,mg/m^3",
                "03/05/2024,14:00:00,1.000", "03/05/2024,14:01:00,2.000", "03/05/2024,14:02:00,3.000"
            }, lines.Skip(2).Take(33));
        }

        [Fact]
        public void Values_follow_the_culture_and_are_quoted_when_its_decimal_separator_is_the_delimiter()
        {
            TestDataRecord record = Record(TimeSpan.FromHours(1));
            record.ChannelStatistics[0].Average = 2.346;
            // After AddResponse the export carries a second data column and a percentage cal
            // factor line, both checked below.
            DataTests.AddResponse(record);
            // In de-DE the decimal separator is a comma, the same as the delimiter, so each such
            // value is wrapped in double quotes to stay one field.
            string[] lines = Export(record, false, new CultureInfo("de-DE"));
            Assert.Contains(",Average:,\"2,350\"", lines);
            // The expected text is built with the same culture's "F" format instead of being
            // written out.
            Assert.Contains(",Cal factor:,\"" + 1.5.ToString("F", new CultureInfo("de-DE")) + "\"", lines);
            Assert.Contains(",Cal factor:,\"10,00 %\"", lines);
            Assert.Contains("03/05/2024,14:01:00,\"2,000\",\"0,500\"", lines);

            // With ';' as the delimiter, the comma no longer clashes and the same average comes
            // out unquoted.
            lines = Export(record, false, new CultureInfo("de-DE"), ';');
            Assert.Contains(";Average:;2,350", lines);
        }

        [Fact]
        public void Micrograms_multiply_by_a_thousand_under_the_microgram_label()
        {
            // Each mg/m^3 figure is multiplied by 1000: the 2.000 average becomes 2000.000, the
            // 0.250 TWA becomes 250.000, and the data value 3 is written as 3000 with no decimals.
            string[] lines = Export(Record(TimeSpan.FromHours(1)), true);
            Assert.Contains(",Units:,µg/m^3", lines);
            Assert.Contains(",Average:,2000.000", lines);
            Assert.Contains(",TWA:,250.000", lines);
            Assert.Contains("MM/dd/yyyy,HH:mm:ss,µg/m^3", lines);
            Assert.Contains("03/05/2024,14:02:00,3000", lines);
        }

        [Fact]
        public void The_secondary_block_comes_only_with_an_active_secondary_cal_factor()
        {
            TestDataRecord record = Record(TimeSpan.FromHours(1));
            // Before AddResponse, only the MC statistics block is written.
            Assert.Single(Export(record, false), l => l.StartsWith("Statistics Channel:"));

            // With the response channel added, an RC statistics block follows, its column sits
            // beside MC in every data row, and each calibration block has its own cal name. RC's
            // 0.100 TWA follows from its 0.800 average the same way MC's does.
            DataTests.AddResponse(record);
            string[] lines = Export(record, false);

            Assert.Contains("Statistics Channel: ,RC", lines);
            Assert.Contains(",Average:,0.800", lines);
            Assert.Contains(",TWA:,0.100", lines);
            Assert.Contains(",Cal factor:,10.00 %", lines);
            Assert.Contains(",Cal name:,Dust cal", lines);
            Assert.Contains(",Cal name:,Response cal", lines);
            Assert.Contains("Date,Time,MC,RC", lines);
            Assert.Contains("03/05/2024,14:00:00,1.000,0.250", lines);
        }

        [Fact]
        public void Twa_of_a_test_under_fifteen_minutes_is_not_available()
        {
            // Ten minutes is under fifteen, so the TWA line shows N/A instead of a number.
            Assert.Contains(",TWA:,N/A", Export(Record(TimeSpan.FromMinutes(10)), false));
        }
    }
}
