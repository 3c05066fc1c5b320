/*
 * Builds a PDF test report with iTextSharp. A constructor opens an A4 document bound to a file
 * stream. The Add methods then append the header, test summary, statistics and raw-data tables in
 * the order they are called. WritePdf or CancelReport closes the document and then the stream. The
 * doc and fs fields are the state every method writes through, so content must be added between
 * construction and closing. The header, page-break, summary and statistics methods check
 * doc.IsOpen() and print an error instead of writing once the document is closed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using iTextSharp.text.pdf;
using System.IO;
using iTextSharp.text;
using Ralrara.Data;

namespace Ralrara.Reporting.iTextSharpTest
{
    /// <summary>
    /// One instance produces one file: once closed, the checked Add methods only print a console
    /// message and add nothing.
    /// </summary>
    public class Report
    {
        /// <summary>
        /// Page model that every Add method writes into; the PdfWriter registered in the
        /// constructor listens to it and renders its content into fs.
        /// </summary>
        Document doc;
        // The port leaves the file open when the document closes, so the report closes it.
        FileStream fs;

        /// <summary>
        /// Writes to report.pdf in the system temp folder; Path.GetTempPath returns a path ending
        /// in a separator, so plain concatenation forms a valid file path.
        /// </summary>
        public Report()
        {
            // FileMode.Create overwrites an existing report, and FileShare.None keeps the file
            // locked against other readers until fs is disposed.
            fs = new FileStream(Path.GetTempPath() + "report.pdf", FileMode.Create, FileAccess.Write, FileShare.None);
            // A4 is 595 by 842 points; the margins are left 25, right 25, top 30 and bottom 30,
            // which leaves 545 points of text width for the 436-point tables below.
            doc = new Document(PageSize.A4, 25, 25, 30, 30);
            // The returned writer is not kept: registering it with doc is enough for everything
            // added to doc to be rendered into fs.
            PdfWriter.GetInstance(doc, fs);
            // Opening here lets every Add method write at once; iTextSharp rejects body content
            // added before Open.
            doc.Open();
        }

        /// <summary>
        /// Same setup as the parameterless constructor but with a caller-chosen path; a relative
        /// fileName resolves against the process working directory.
        /// </summary>
        public Report(string fileName)
        {
            fs = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.None);
            doc = new Document(PageSize.A4, 25, 25, 30, 30);
            PdfWriter.GetInstance(doc, fs);
            doc.Open();
        }

        /// <summary>
        /// Ends the report with only a placeholder line. Closing an iTextSharp document that
        /// received no content fails with a no-pages error, so a paragraph is added first.
        /// </summary>
        public void CancelReport()
        {
            doc.Add(new Paragraph("Empty document"));
            // Close writes the remaining PDF structure into fs, so it must run before the stream
            // is disposed.
            doc.Close();
            fs.Dispose();
        }

        /// <summary>
        /// Closing the document flushes the PDF into the stream; only then is the stream released,
        /// leaving the file complete and unlocked.
        /// </summary>
        public void WritePdf()
        {
            doc.Close();
            fs.Dispose();
        }

        /// <summary>
        /// Adds the logo, then a centred title and subtitle; the subtitle is shown only when a
        /// title is also given.
        /// </summary>
        public void AddReportHeader(string title, string subtitle)
        {
            if (doc.IsOpen())
            {
                // The logo is read from an Images folder under the application's base directory;
                // the format string assumes BaseDirectory ends with a separator.
                Image imageHeader = Image.GetInstance(String.Format("{0}Images/TELDEVIA-Logo.jpg", AppDomain.CurrentDomain.BaseDirectory));
                // Drawn at half its natural size.
                imageHeader.ScalePercent(50f);

                // With a title, 10 points of space go after whichever element ends the header: the
                // subtitle if present, otherwise the title. Without a title only the logo is
                // added, and it takes that spacing.
                if (!string.IsNullOrEmpty(title))
                {
                    doc.Add(imageHeader);
                    // BaseFont.CreateFont() with no arguments gives the standard Helvetica font.
                    BaseFont bf = BaseFont.CreateFont();
                    Paragraph paragraph = new Paragraph(title, new iTextSharp.text.Font(bf, 20, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.Black));
                    paragraph.Alignment = Element.ALIGN_CENTER;

                    if (!string.IsNullOrEmpty(subtitle))
                    {
                        doc.Add(paragraph);
                        BaseFont bf2 = BaseFont.CreateFont();
                        Paragraph paragraph2 = new Paragraph(subtitle, new iTextSharp.text.Font(bf2, 15, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.Black));
                        paragraph2.Alignment = Element.ALIGN_CENTER;
                        // Negative space before pulls the 15-point subtitle 5 points closer to the
                        // 20-point title line.
                        paragraph2.SpacingBefore = -5;
                        paragraph2.SpacingAfter = 10;
                        doc.Add(paragraph2);
                    }
                    else
                    {
                        paragraph.SpacingAfter = 10;
                        doc.Add(paragraph);
                    }
                }
                else
                {
                    imageHeader.SpacingAfter = 10;
                    doc.Add(imageHeader);
                }
            }
            else
            {
                // A closed document is reported on the console rather than thrown, so the call
                // returns normally with nothing added.
                Console.WriteLine("Error: Document is already closed");
            }
        }

        /// <summary>
        /// Starts a new page for the content that follows; iTextSharp ignores the request while the
        /// current page is still empty.
        /// </summary>
        public void addPageBreak()
        {
            if (doc.IsOpen())
            {
                doc.NewPage();
            }
            else
            {
                Console.WriteLine("Error: Document is already closed");
            }
        }

        /// <summary>
        /// Writes the test identification block and then a summary row. Each is a borderless
        /// three-column table whose 10-point middle column is a gap.
        /// </summary>
        public void AddTestHeader(TestDataRecord tdr)
        {
            if (doc.IsOpen())
            {
                // The red banner is built for every record but placed only for STEL records below.
                Phrase stelRecord = new Phrase("STEL Record", FontFactory.GetFont("Times-Bold", 12, BaseColor.Red));
                Paragraph stelRecordParagraph = new Paragraph();
                stelRecordParagraph.Add(stelRecord);

                // Each field pairs a Times-Bold label phrase with a value phrase in the default
                // font.
                Phrase name = new Phrase("Name: ", FontFactory.GetFont("Times-Bold"));
                Phrase name2 = new Phrase(tdr.Name);
                Paragraph nameParagraph = new Paragraph();
                nameParagraph.Add(name);
                nameParagraph.Add(name2);

                Phrase description = new Phrase("Description: ", FontFactory.GetFont("Times-Bold"));
                // Empty strings are replaced by readable placeholders: "None" for the description,
                // and "Unknown" for the location and device fields below.
                Phrase description2 = new Phrase(tdr.Description.Length == 0 ? "None" : tdr.Description);
                Paragraph descriptionParagraph = new Paragraph();
                descriptionParagraph.Add(description);
                descriptionParagraph.Add(description2);

                Phrase location = new Phrase("Location: ", FontFactory.GetFont("Times-Bold"));
                Phrase location2 = new Phrase(tdr.Location.Length == 0 ? "Unknown" : tdr.Location);
                Paragraph locationParagraph = new Paragraph();
                locationParagraph.Add(location);
                locationParagraph.Add(location2);

                // Left column: optional STEL banner, then name, description and location separated
                // by line breaks.
                Paragraph left = new Paragraph();

                if (tdr.RecordType == TestDataRecordType.STEL)
                {
                    left.Add(stelRecordParagraph);
                    left.Add(Chunk.Newline);
                }

                left.Add(nameParagraph);
                left.Add(Chunk.Newline);
                left.Add(descriptionParagraph);
                left.Add(Chunk.Newline);
                left.Add(locationParagraph);

                Phrase instrument = new Phrase("Instrument Name: ", FontFactory.GetFont("Times-Bold"));
                Phrase instrument2 = new Phrase(tdr.InstrumentName.Length == 0 ? "Unknown" : tdr.InstrumentName);
                Paragraph instrumentParagraph = new Paragraph();
                instrumentParagraph.Add(instrument);
                instrumentParagraph.Add(instrument2);

                Phrase model = new Phrase("Device Model Number: ", FontFactory.GetFont("Times-Bold"));
                Phrase model2 = new Phrase(tdr.ModelNumber.Length == 0 ? "Unknown" : tdr.ModelNumber);
                Paragraph modelParagraph = new Paragraph();
                modelParagraph.Add(model);
                modelParagraph.Add(model2);

                Phrase serial = new Phrase("Device Serial Number: ", FontFactory.GetFont("Times-Bold"));
                Phrase serial2 = new Phrase(tdr.SerialNumber.Length == 0 ? "Unknown" : tdr.SerialNumber);
                Paragraph serialParagraph = new Paragraph();
                serialParagraph.Add(serial);
                serialParagraph.Add(serial2);

                Phrase firmware = new Phrase("Firmware Version: ", FontFactory.GetFont("Times-Bold"));
                Phrase firmware2 = new Phrase(tdr.FirmwareVersion.Length == 0 ? "Unknown" : tdr.FirmwareVersion);
                Paragraph firmwareParagraph = new Paragraph();
                firmwareParagraph.Add(firmware);
                firmwareParagraph.Add(firmware2);                

                Phrase calibration = new Phrase("Last Factory Calibration: ", FontFactory.GetFont("Times-Bold"));
                // ToShortDateString follows the current culture's short date pattern, unlike the
                // fixed MM/dd/yyyy used in the statistics table.
                Phrase calibration2 = new Phrase(tdr.LastFactoryCalibration.ToShortDateString());
                Paragraph calibrationParagraph = new Paragraph();
                calibrationParagraph.Add(calibration);
                calibrationParagraph.Add(calibration2);


                // Right column: instrument, model, serial, firmware and calibration details.
                Paragraph right = new Paragraph();
                right.Add(instrumentParagraph);
                right.Add(Chunk.Newline);
                right.Add(modelParagraph);
                right.Add(Chunk.Newline);
                right.Add(serialParagraph);
                right.Add(Chunk.Newline);
                right.Add(firmwareParagraph);
                right.Add(Chunk.Newline);
                right.Add(calibrationParagraph);

                PdfPTable table = new PdfPTable(3);
                // TotalWidth with LockedWidth fixes the table at 436 points instead of a page
                // percentage. The relative widths 213 + 10 + 213 add up to exactly that, so the
                // columns come out at those point sizes.
                table.TotalWidth = 436f;
                table.LockedWidth = true;
                float[] widths = new float[] { 213f, 10f, 213f };
                table.SetWidths(widths);

                table.AddCell(getEmptyCell(left, Element.ALIGN_LEFT));
                // The empty middle cell acts as a 10-point gutter between the two text columns.
                table.AddCell(getEmptyCell(new Paragraph(), Element.ALIGN_RIGHT));
                table.AddCell(getEmptyCell(right, Element.ALIGN_LEFT));
                table.SpacingAfter = 10;
                // Centring the 436-point table in the 545-point text width leaves about 54.5
                // points on each side.
                table.HorizontalAlignment = Element.ALIGN_CENTER;
                doc.Add(table);

                // Summary table of test timing; each label/value pair shares a row index from 0 to
                // 6, so both cells of a row get the same shading.
                PdfPTable dataTable = new PdfPTable(2);
                // The header cell spans both columns and fills the first row by itself.
                dataTable.AddCell(getHeaderCell("Data Properties", 2));
                dataTable.AddCell(getDataCell("Start Date", 0));
                dataTable.AddCell(getDataCell(tdr.TestStartTime.ToShortDateString(), 0));
                dataTable.AddCell(getDataCell("Start Time", 1));
                dataTable.AddCell(getDataCell(tdr.TestStartTime.ToShortTimeString(), 1));
                dataTable.AddCell(getDataCell("End Date", 2));
                dataTable.AddCell(getDataCell(tdr.TestEndTime.ToShortDateString(), 2));
                dataTable.AddCell(getDataCell("End Time", 3));
                dataTable.AddCell(getDataCell(tdr.TestEndTime.ToShortTimeString(), 3));
                dataTable.AddCell(getDataCell("Test Length", 4));
                // The custom TimeSpan format escapes the colons and shows
                // days:hours:minutes:seconds; a test of 1 day, 2 hours, 3 minutes and 4 seconds
                // prints 01:02:03:04.
                dataTable.AddCell(getDataCell(tdr.TestEndTime.Subtract(tdr.TestStartTime).ToString("dd\\:hh\\:mm\\:ss"), 4));
                dataTable.AddCell(getDataCell("Logging Interval", 5));
                // The sample period is shown in seconds; for example, 60000 milliseconds prints as
                // 60 second(s).
                dataTable.AddCell(getDataCell((tdr.SampleTimeMilliseconds / 1000).ToString() + " second(s)", 5));
                dataTable.AddCell(getDataCell("Number of Data Points", 6));
                dataTable.AddCell(getDataCell(tdr.NumberOfDataPoints.ToString(), 6));

                // Side table listing each visible metadata entry as a key/value row, shaded by its
                // position.
                PdfPTable metadataTable = new PdfPTable(2);
                metadataTable.AddCell(getHeaderCell("Additional Information", 2));
                int rowIndex = 0;
                foreach (KeyValuePair<string, MetadataObject> metadata in tdr.VisibleMetadata)
                {
                    metadataTable.AddCell(getDataCell(metadata.Key, rowIndex));
                    // The value column uses the metadata object's own ToString text.
                    metadataTable.AddCell(getDataCell(metadata.Value.ToString(), rowIndex));
                    rowIndex++;
                }

                // With no entries, one light-grey placeholder cell spanning both columns keeps the
                // table from showing only its header.
                if (tdr.VisibleMetadata.Count() == 0)
                {
                    iTextSharp.text.Font emptyFont = new iTextSharp.text.Font(BaseFont.CreateFont(), 8, iTextSharp.text.Font.NORMAL, BaseColor.LightGray);
                    PdfPCell emptyCell = new PdfPCell(new Phrase("There is no metadata related to this test", emptyFont));
                    emptyCell.Colspan = 2;
                    emptyCell.BorderColor = BaseColor.LightGray;
                    emptyCell.BackgroundColor = BaseColor.White;
                    emptyCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    emptyCell.VerticalAlignment = Element.ALIGN_MIDDLE;
                    metadataTable.AddCell(emptyCell);
                }

                // The two summary tables are nested side by side in the same 213/10/213 layout as
                // the header block, so their edges line up with it.
                PdfPTable infoTable = new PdfPTable(3);
                infoTable.TotalWidth = 436f;
                infoTable.LockedWidth = true;
                infoTable.SetWidths(widths);
                infoTable.AddCell(getEmptyCell(dataTable, Element.ALIGN_CENTER));
                infoTable.AddCell(getEmptyCell(new Paragraph(), Element.ALIGN_CENTER));
                infoTable.AddCell(getEmptyCell(metadataTable, Element.ALIGN_CENTER));
                infoTable.SpacingAfter = 10;
                doc.Add(infoTable);
            }
            else
            {
                Console.WriteLine("Error: Document is already closed");
            }
        }

        /// <summary>
        /// Appends a six-column statistics table. It holds one row per channel for the main
        /// calibration when that is active, followed by one row per channel for the secondary
        /// calibration when that is active.
        /// </summary>
        public void AddTestStatistics(TestDataRecord tdr, bool unitsInMicroGrams)
        {
            // The columns are Channel, Average, Minimum, Maximum, Cal Factor and TWA; every row
            // added below must supply exactly this many cells.
            int columns = 6;

            // Missing derived values are computed on the record itself, and only the first channel
            // is inspected, so its state stands for all channels. These steps run before the open
            // check, so they update tdr even when the document is closed.
            if (tdr.ChannelStatistics.Count > 0 && !tdr.ChannelStatistics[0].TWA.HasValue)
            {
                tdr.CalculateTWA();
            }

            if (tdr.ChannelStatistics.Count > 0 && !tdr.ChannelStatistics[0].SecondaryTWA.HasValue)
            {
                tdr.CalculateSecondaryTWA();
            }

            // DateTime.MinValue marks minimum and maximum dates that have not been computed yet.
            if (tdr.ChannelStatistics.Count > 0 && tdr.ChannelStatistics[0].MinimumDate == DateTime.MinValue)
            {
                tdr.CalculateMinimumMaximumDate();
            }

            if (doc.IsOpen())
            {
                PdfPTable table = new PdfPTable(columns);
                table.SpacingAfter = 10;
                table.AddCell(getHeaderCell("Test Statistics", columns));
                table.AddCell(getSubHeaderCell("Channel"));
                table.AddCell(getSubHeaderCell("Average"));
                table.AddCell(getSubHeaderCell("Minimum"));
                table.AddCell(getSubHeaderCell("Maximum"));
                table.AddCell(getSubHeaderCell("Cal Factor"));
                table.AddCell(getSubHeaderCell("TWA"));

                if (tdr.MainCalFactorActive)
                {
                    // Starts at 0 so the first channel row gets the grey background.
                    int rowIndex = 0;
                    foreach (ChannelStatistics stat in tdr.ChannelStatistics)
                    {
                        string channelName;
                        int multiplier = 1;
                        // Microgram mode relabels the unit as µg/m³ and scales values by 1000; for
                        // example, an average of 0.0523 prints as 52.3.
                        if (unitsInMicroGrams)
                        {
                            channelName = tdr.MCName + " (µg/m³)";
                            multiplier = 1000;
                        }
                        else
                        {
                            channelName = tdr.MCName + " (" + stat.Unit.ToDisplayString() + ")";
                        }

                        table.AddCell(getDataCell(channelName, rowIndex));
                        // Rounding is applied before the ×1000 scale. G15 keeps at most 15
                        // significant digits, which hides binary noise from the multiply:
                        // 52.300000000000004 prints as 52.3.
                        table.AddCell(getDataCell((stat.Average.RoundToSignificantDigits(3) * multiplier).ToString("G15"), rowIndex));

                        List<string> minimum = new List<string>();
                        minimum.Add((stat.Minimum.RoundToSignificantDigits(3) * multiplier).ToString("G15"));
                        minimum.Add(stat.MinimumDate.ToString("MM/dd/yyyy"));
                        minimum.Add(stat.MinimumDate.ToString("HH:mm:ss"));
                        // List cells stack the value above its date and time, with the first line
                        // in a larger font.
                        table.AddCell(getDataCell(minimum, rowIndex));

                        List<string> maximum = new List<string>();
                        maximum.Add((stat.Maximum.RoundToSignificantDigits(3) * multiplier).ToString("G15"));
                        maximum.Add(stat.MaximumDate.ToString("MM/dd/yyyy"));
                        maximum.Add(stat.MaximumDate.ToString("HH:mm:ss"));
                        table.AddCell(getDataCell(maximum, rowIndex));

                        List<string> calFactor = new List<string>();
                        calFactor.Add(stat.GetCalFactor().ToString("G15"));
                        calFactor.Add(stat.GetCalFactorName());
                        calFactor.Add(stat.GetCalFactorDate().ToString("MM/dd/yyyy"));
                        table.AddCell(getDataCell(calFactor, rowIndex));

                        // A missing or negative TWA is shown as N/A, so negative values never
                        // print as numbers.
                        if (!stat.TWA.HasValue || stat.TWA < 0)
                        {
                            table.AddCell(getDataCell("N/A", rowIndex));
                        }
                        else
                        {
                            table.AddCell(getDataCell((stat.TWA.RoundToSignificantDigits(3) * multiplier).Value.ToString("G15"), rowIndex));
                        }

                        rowIndex++;
                    }
                }

                if (tdr.SecondaryCalFactorActive)
                {
                    // Row shading restarts at 0 for the secondary block, so its first row is grey
                    // however many main rows came before.
                    int rowIndex = 0;
                    foreach (ChannelStatistics stat in tdr.ChannelStatistics)
                    {
                        string channelName;
                        int multiplier = 1;
                        if (unitsInMicroGrams)
                        {
                            channelName = tdr.RCName + " (µg/m³)";
                            multiplier = 1000;
                        }
                        else
                        {
                            channelName = tdr.RCName + " (" + stat.Unit.ToDisplayString() + ")";
                        }

                        table.AddCell(getDataCell(channelName, rowIndex));
                        // Secondary values are nullable: a null stays null through the lifted
                        // multiply, and ?. passes null text to the cell instead of a number.
                        table.AddCell(getDataCell((stat.SecondaryAverage.RoundToSignificantDigits(3) * multiplier)?.ToString("G15"), rowIndex));

                        List<string> minimum = new List<string>();
                        minimum.Add((stat.SecondaryMinimum.RoundToSignificantDigits(3) * multiplier)?.ToString("G15"));
                        minimum.Add(stat.MinimumDate.ToString("MM/dd/yyyy"));
                        minimum.Add(stat.MinimumDate.ToString("HH:mm:ss"));
                        table.AddCell(getDataCell(minimum, rowIndex));

                        List<string> maximum = new List<string>();
                        maximum.Add((stat.SecondaryMaximum.RoundToSignificantDigits(3) * multiplier)?.ToString("G15"));
                        maximum.Add(stat.MaximumDate.ToString("MM/dd/yyyy"));
                        maximum.Add(stat.MaximumDate.ToString("HH:mm:ss"));
                        table.AddCell(getDataCell(maximum, rowIndex));

                        List<string> calFactor = new List<string>();
                        // The secondary factor is formatted as a percentage with two decimals, so
                        // 0.5 becomes 50.00 with the culture's percent sign.
                        calFactor.Add(stat.GetSecondaryCalFactor().ToString("P2"));
                        calFactor.Add(stat.GetSecondaryCalFactorName());
                        calFactor.Add(stat.GetCalFactorDate().ToString("MM/dd/yyyy"));
                        table.AddCell(getDataCell(calFactor, rowIndex));

                        if (!stat.SecondaryTWA.HasValue || stat.SecondaryTWA < 0)
                        {
                            table.AddCell(getDataCell("N/A", rowIndex));
                        }
                        else
                        {
                            table.AddCell(getDataCell((stat.SecondaryTWA.RoundToSignificantDigits(3) * multiplier).Value.ToString("G15"), rowIndex));
                        }

                        rowIndex++;
                    }
                }

                // With no channels, one full-width placeholder row stands in for the data rows.
                if (tdr.ChannelStatistics.Count() == 0)
                {
                    iTextSharp.text.Font emptyFont = new iTextSharp.text.Font(BaseFont.CreateFont(), 8, iTextSharp.text.Font.NORMAL, BaseColor.LightGray);
                    PdfPCell emptyCell = new PdfPCell(new Phrase("There are no statistics associated with this test", emptyFont));
                    emptyCell.Colspan = columns;
                    emptyCell.BorderColor = BaseColor.LightGray;
                    emptyCell.BackgroundColor = BaseColor.White;
                    emptyCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    table.AddCell(emptyCell);
                }

                doc.Add(table);
            }
            else
            {
                Console.WriteLine("Error: Document is already closed");
            }
        }

        /// <summary>
        /// Appends a raw-data table with one row per data point: date, time, one column per channel
        /// value for each active calibration, then a combined alarms column. Nothing is added when
        /// the record has no data points.
        /// </summary>
        public void AddTestRawData(TestDataRecord tdr, bool unitsInMicroGrams)
        {
            if (tdr.DataPoints.Count > 0)
            {
                int rowIndex = 0;
                // The column count comes from the first data point: its channel values plus Date,
                // Time and Alarms, and each channel takes two columns when both calibrations are
                // active. For 2 channels that is 2 + 3 = 5, or 7 with both active.
                int columns = tdr.DataPoints[0].ChannelValues.Count + 3;
                if (tdr.MainCalFactorActive && tdr.SecondaryCalFactorActive)
                {
                    columns += tdr.DataPoints[0].ChannelValues.Count;
                }

                PdfPTable table = new PdfPTable(columns);
                table.AddCell(getHeaderCell("Date", 1));
                table.AddCell(getHeaderCell("Time", 1));

                // Header cells are emitted per channel in the same main-then-secondary order as
                // the value cells below, so each value lands under its heading.
                foreach (ChannelStatistics stat in tdr.ChannelStatistics)
                {
                    if (unitsInMicroGrams)
                    {
                        if (tdr.MainCalFactorActive)
                        {
                            table.AddCell(getHeaderCell(tdr.MCName + " (µg/m³)", 1));
                        }
                        if (tdr.SecondaryCalFactorActive)
                        {
                            table.AddCell(getHeaderCell(tdr.RCName + " (µg/m³)", 1));
                        }
                    }
                    else
                    {
                        if (tdr.MainCalFactorActive)
                        {
                            table.AddCell(getHeaderCell(tdr.MCName + " (" + stat.Unit.ToDisplayString() + ")", 1));
                        }
                        if (tdr.SecondaryCalFactorActive)
                        {
                            table.AddCell(getHeaderCell(tdr.RCName + " (" + stat.Unit.ToDisplayString() + ")", 1));
                        }
                    }
                }

                table.AddCell(getHeaderCell("Alarms", 1));

                // iTextSharp fills rows left to right as cells are added, so the cell order here
                // must follow the header order exactly.
                foreach (TimeStampedNumericValue dataPoint in tdr.DataPoints)
                {
                    // Alarms from all channels of this data point are collected into one string
                    // for a single cell.
                    string alarms = "";
                    table.AddCell(getDataCell(dataPoint.Timestamp.ToShortDateString(), rowIndex));
                    // ToLongTimeString keeps the seconds, in the current culture's pattern.
                    table.AddCell(getDataCell(dataPoint.Timestamp.ToLongTimeString(), rowIndex));

                    foreach (NumericValue value in dataPoint.ChannelValues)
                    {
                        if (tdr.MainCalFactorActive)
                        {
                            if (unitsInMicroGrams)
                            {
                                table.AddCell(getDataCell((value.Value.RoundToSignificantDigits(3) * 1000d).ToString("G15"), rowIndex));
                            }
                            else
                            {
                                // Without unit scaling, values print with exactly three decimals,
                                // e.g. 0.05 as 0.050.
                                table.AddCell(getDataCell(value.Value.RoundToSignificantDigits(3).ToString("0.000"), rowIndex));
                            }
                        }

                        if (tdr.SecondaryCalFactorActive)
                        {
                            if (unitsInMicroGrams)
                            {
                                table.AddCell(getDataCell((value.SecondaryValue.RoundToSignificantDigits(3) * 1000)?.ToString("G15"), rowIndex));
                            }
                            else
                            {
                                table.AddCell(getDataCell(value.SecondaryValue.RoundToSignificantDigits(3).Value.ToString("0.000"), rowIndex));
                            }
                        }

                        // Each raised flag adds its label plus a comma and space; a label repeats
                        // if several channels raise the same alarm.
                        if (value.GetStelAlarm())
                        {
                            alarms += "STEL, ";
                        }
                        if (value.GetThresholdAlarm())
                        {
                            alarms += "Threshold, ";
                        }
                        if (value.GetDeviceFailureAlarm())
                        {
                            alarms += "Device Fault, ";
                        }
                        if (value.GetSecondaryStelAlarm())
                        {
                            alarms += "Response STEL, ";
                        }
                        if (value.GetSecondaryThresholdAlarm())
                        {
                            alarms += "Response Threshold, ";
                        }
                    }

                    if (string.IsNullOrEmpty(alarms))
                    {
                        table.AddCell(getDataCell("None", rowIndex));
                    }
                    else
                    {
                        // Drops the trailing comma and space, so "STEL, Threshold, " becomes
                        // "STEL, Threshold".
                        alarms = alarms.Substring(0, alarms.Length - 2);
                        table.AddCell(getDataCell(alarms, rowIndex));
                    }

                    rowIndex++;
                }

                doc.Add(table);
            }
        }

        /// <summary>
        /// Wraps layout content in a cell with no border and no padding, so nested paragraphs show
        /// without grid lines or extra space.
        /// </summary>
        private PdfPCell getEmptyCell(Paragraph p, int alignment)
        {
            PdfPCell cell = new PdfPCell(p) { Padding = 0f, HorizontalAlignment = alignment };
            cell.Border = Rectangle.NO_BORDER;
            return cell;
        }

        /// <summary>
        /// Same as the paragraph overload, but nests a whole table inside the cell.
        /// </summary>
        private PdfPCell getEmptyCell(PdfPTable t, int alignment)
        {
            PdfPCell cell = new PdfPCell(t) { Padding = 0f, HorizontalAlignment = alignment };
            cell.Border = Rectangle.NO_BORDER;
            return cell;
        }

        /// <summary>
        /// Blue title cell with white 12-point text; colSpan lets it cover a whole table row, e.g.
        /// 2 for the summary tables or 6 for statistics.
        /// </summary>
        private PdfPCell getHeaderCell(string text, int colSpan)
        {
            iTextSharp.text.Font font = new iTextSharp.text.Font(BaseFont.CreateFont(), 12, iTextSharp.text.Font.NORMAL, BaseColor.White);
            PdfPCell cell = new PdfPCell(new Phrase(text, font)) { Colspan = colSpan };
            cell.BorderColor = BaseColor.Gray;
            cell.BackgroundColor = BaseColor.Blue;
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            cell.VerticalAlignment = Element.ALIGN_MIDDLE;
            return cell;
        }

        /// <summary>
        /// Grey column-label cell in 10-point black; RGB 180 gives a darker grey than the 224 used
        /// for data rows.
        /// </summary>
        private PdfPCell getSubHeaderCell(string text)
        {
            iTextSharp.text.Font font = new iTextSharp.text.Font(BaseFont.CreateFont(), 10, iTextSharp.text.Font.NORMAL, BaseColor.Black);
            PdfPCell cell = new PdfPCell(new Phrase(text, font));
            cell.BorderColor = BaseColor.Gray;
            cell.BackgroundColor = new BaseColor(180, 180, 180);
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            cell.VerticalAlignment = Element.ALIGN_MIDDLE;
            return cell;
        }

        /// <summary>
        /// Multi-line data cell: the strings are stacked in a borderless one-column inner table,
        /// the first at 8 points and the rest at 6 points. The outer cell carries the border and
        /// the row shading.
        /// </summary>
        private PdfPCell getDataCell(List<string> text, int rowIndex)
        {
            iTextSharp.text.Font font = new iTextSharp.text.Font(BaseFont.CreateFont(), 8, iTextSharp.text.Font.NORMAL, BaseColor.Black);
            iTextSharp.text.Font smallFont = new iTextSharp.text.Font(BaseFont.CreateFont(), 6, iTextSharp.text.Font.NORMAL, BaseColor.Black);
            PdfPTable innerTable = new PdfPTable(1);

            for (int i = 0; i < text.Count; i++)
            {
                PdfPCell innerCell;
                if (i == 0)
                {
                    innerCell = new PdfPCell(new Phrase(text[i], font));
                }
                else
                {
                    innerCell = new PdfPCell(new Phrase(text[i], smallFont));
                }
                innerCell.Border = Rectangle.NO_BORDER;
                innerCell.HorizontalAlignment = Element.ALIGN_CENTER;
                innerCell.VerticalAlignment = Element.ALIGN_MIDDLE;
                innerTable.AddCell(innerCell);
            }

            PdfPCell cell = new PdfPCell(innerTable);
            cell.BorderColor = BaseColor.Gray;
            // Even rows get light grey (224, 224, 224) and odd rows white, so rows 0, 2 and 4 are
            // grey and rows 1, 3 and 5 are white.
            if (rowIndex % 2 == 0)
            {
                cell.BackgroundColor = new BaseColor(224, 224, 224);
            }
            else
            {
                cell.BackgroundColor = BaseColor.White;
            }
            return cell;
        }

        /// <summary>
        /// Single-line data cell in 8-point black, centred both ways. It uses the same even/odd
        /// shading rule as the list overload, so mixed cells in one row match.
        /// </summary>
        private PdfPCell getDataCell(string text, int rowIndex)
        {
            iTextSharp.text.Font font = new iTextSharp.text.Font(BaseFont.CreateFont(), 8, iTextSharp.text.Font.NORMAL, BaseColor.Black);
            PdfPCell cell = new PdfPCell(new Phrase(text, font));
            cell.BorderColor = BaseColor.Gray;
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            cell.VerticalAlignment = Element.ALIGN_MIDDLE;
            if (rowIndex % 2 == 0)
            {
                cell.BackgroundColor = new BaseColor(224, 224, 224);
            }
            else
            {
                cell.BackgroundColor = BaseColor.White;
            }
            return cell;
        }
    }
}
