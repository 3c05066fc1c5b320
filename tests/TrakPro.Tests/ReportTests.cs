/*
 * Tests the PDF report writer by building reports into temp files and reading the text back out of
 * the pages' content with iTextSharp. PageTexts joins the raw content streams of all pages,
 * collects every string shown by a Tj operator in order, and notes whether an image is drawn. The
 * asserts then check texts by their offset from a known label. The cases cover a full report with
 * header, statistics and raw data with alarms, a STEL record in micrograms, and a report that is
 * written or cancelled before later additions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using iTextSharp.text.pdf;
using Ralrara.Data;
using Ralrara.Reporting.iTextSharpTest;
using Xunit;

namespace TrakPro.Tests
{
    public class ReportTests
    {
        /// <summary>
        /// The text shown on every page: the strings of the pages' text operators, and whether an
        /// image is drawn.
        /// </summary>
        static List<string> PageTexts(string path, out bool drawsImage)
        {
            PdfReader reader = new PdfReader(path);
            StringBuilder content = new StringBuilder();
            for (int page = 1; page <= reader.NumberOfPages; page++)
            {
                // Latin-1 maps each byte to one char, so the content stream text is decoded byte
                // for byte.
                content.Append(Encoding.Latin1.GetString(reader.GetPageContent(page)));
            }
            reader.Close();
            // Looks, case-insensitively, for a Do operator that draws an XObject named like /img1.
            drawsImage = Regex.IsMatch(content.ToString(), @"/img\d+ Do", RegexOptions.IgnoreCase);
            List<string> texts = new List<string>();
            // Captures the literal string before each Tj while keeping escaped characters such as
            // \) inside it. The Replace then strips the backslash from each escape, so \( becomes
            // (. Only literal strings followed directly by Tj are collected.
            foreach (Match m in Regex.Matches(content.ToString(), @"\(((?:\\.|[^\\)])*)\)Tj"))
            {
                texts.Add(Regex.Replace(m.Groups[1].Value, @"\\(.)", "$1"));
            }
            return texts;
        }

        static string TempPdf()
        {
            // A new GUID name on each call stops tests from writing into the same file.
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pdf");
        }

        [Fact]
        public void Report_shows_the_header_test_header_statistics_and_raw_data()
        {
            TestDataRecord record = DataTests.Record(TimeSpan.FromHours(1), 1, 2, 3);
            DateTime[] times = record.DataPoints.Select(p => p.Timestamp).ToArray();
            // AddChannel returns true when the extra channel with values 0.0136, 0.019 and 0.07 is
            // accepted. The regex assert below rejects any text with seven or more digits after a
            // point.
            Assert.True(record.AddChannel(new[] { 0.0136, 0.019, 0.07 }, times, UnitOfMeasure.MilligramsPerCubicMeter, TypeOfMeasure.TwaMeasure, "Fume", 0.019, 0.0136, 0.07, DateTime.MinValue, DateTime.MinValue, 0.8, times[0].Date));
            DataTests.AddResponse(record);
            record.Name = "Morning";
            // Sets alarm flags on the first channel of the second and third points. The third
            // point's STEL and threshold alarms appear as the texts "STEL," and "Threshold".
            record.DataPoints[1].ChannelValues[0].SetSecondaryThresholdAlarm(true);
            record.DataPoints[2].ChannelValues[0].SetThresholdAlarm(true);
            record.DataPoints[2].ChannelValues[0].SetStelAlarm(true);
            string path = TempPdf();

            Report report = new Report(path);
            report.AddReportHeader("Site survey", "Hall B");
            report.AddTestHeader(record);
            report.AddTestStatistics(record, false);
            report.addPageBreak();
            report.AddTestRawData(record, false);
            report.WritePdf();

            bool drawsImage;
            List<string> texts = PageTexts(path, out drawsImage);
            Assert.True(drawsImage);
            // The report header comes first, with a single-space string between the title and the
            // subtitle.
            Assert.Equal(new[] { "Site survey", " ", "Hall B" }, texts.GetRange(0, 3));
            Assert.DoesNotContain("STEL Record", texts);
            Assert.Contains("Morning", texts);
            Assert.Contains("00:01:00:00", texts);
            // Texts are found by offset from the label: the four that start five places after "MC
            // (mg/m^3)" are the maximum 3, the third sample's date and its time 14:02:00, and then
            // 1.5.
            int stats = texts.IndexOf("MC (mg/m^3)");
            Assert.Equal(new[] { "3", "03/05/2024", "14:02:00", "1.5" }, texts.GetRange(stats + 5, 4));
            Assert.Contains("0.25", texts);
            Assert.Contains("0.0136", texts);
            Assert.DoesNotContain("N/A", texts);
            Assert.DoesNotContain(texts, t => Regex.IsMatch(t, @"\.\d{7}"));
            // Raw data values are located at fixed offsets from the "Alarms" column heading.
            int rows = texts.IndexOf("Alarms");
            Assert.Equal(new[] { "None", "Response" }, new[] { texts[rows + 7], texts[rows + 14] });
            Assert.Equal(new[] { "3.000", "0.750", "0.070", "0.018", "STEL,", "Threshold" }, texts.GetRange(rows + 18, 6));
        }

        [Fact]
        public void A_stel_record_is_marked_and_a_short_test_in_micrograms_has_no_twa()
        {
            TestDataRecord record = DataTests.Record(TimeSpan.FromMinutes(10), 0.0136, 0.019, 0.07);
            record.RecordType = TestDataRecordType.STEL;
            DataTests.AddResponse(record);
            string path = TempPdf();

            Report report = new Report(path);
            report.AddTestHeader(record);
            // Passing true selects micrograms: 0.0136 mg/m³ shows as 13.6, and the labels use
            // µg/m³.
            report.AddTestStatistics(record, true);
            report.AddTestRawData(record, true);
            report.WritePdf();

            bool drawsImage;
            List<string> texts = PageTexts(path, out drawsImage);
            // No report header is added here, and no image is drawn.
            Assert.False(drawsImage);
            Assert.Equal("STEL Record", texts[0]);
            Assert.Contains("MC (µg/m³)", texts);
            Assert.Contains("RC (µg/m³)", texts);
            Assert.Contains("2000", texts);
            Assert.Contains("800", texts);
            Assert.Contains("Response cal", texts);
            Assert.Contains("13.6", texts);
            Assert.DoesNotContain(texts, t => Regex.IsMatch(t, @"\.\d{7}"));
            // The ten-minute test gives exactly two N/A texts.
            Assert.Equal(2, texts.FindAll(t => t == "N/A").Count);
        }

        [Fact]
        public void Nothing_is_added_once_the_report_is_written_and_a_cancelled_one_is_empty()
        {
            string path = TempPdf();
            Report report = new Report(path);
            report.AddReportHeader("First", null);
            // After WritePdf the report ignores later additions, and the file keeps only what came
            // before.
            report.WritePdf();
            report.AddReportHeader("Late", null);
            report.addPageBreak();
            report.AddTestHeader(new TestDataRecord());
            bool drawsImage;
            List<string> texts = PageTexts(path, out drawsImage);
            Assert.Contains("First", texts);
            Assert.DoesNotContain("Late", texts);

            string cancelled = TempPdf();
            // A cancelled report still writes a file, whose only shown text is "Empty document".
            new Report(cancelled).CancelReport();
            Assert.Equal(new[] { "Empty document" }, PageTexts(cancelled, out drawsImage));
        }
    }
}
