/*
 * Builds one delimiter-separated text export in memory from test records. The constructor writes a
 * version line, and each added record appends a header block, then a statistics and calibration
 * block for the main factor, then a second such pair when the record's secondary factor is active,
 * and finally one row per data point. All writers append to the shared StringBuilder. Each table
 * row is built by appending a value plus delimiter per channel and then removing the last
 * character, so rows never end with a delimiter. Numbers are formatted with the supplied culture
 * and are quoted whenever that culture's decimal separator equals the delimiter.
 */
using System.Collections.Generic;
using System.Text;
using System;
using System.Globalization;
using System.Linq;
using Ralrara.Data;

namespace TrakPro
{
    public class ExportCSV
    {
        /// <summary>
        /// Accumulates the whole export; every writer appends here and GetCSVString reads it.
        /// </summary>
        private StringBuilder csvDoc;
        /// <summary>
        /// Separates fields; it is also compared with the culture's decimal separator to decide
        /// whether numbers are quoted.
        /// </summary>
        private char delimiter;
        /// <summary>
        /// Used for number formatting only; the date and time strings below pass no provider, so
        /// their '/' and ':' follow the current culture.
        /// </summary>
        private CultureInfo ci;

        public ExportCSV(char delimiter, string version, CultureInfo ci)
        {
            csvDoc = new StringBuilder();
            this.delimiter = delimiter;
            this.ci = ci;

            // The version text is inserted unchanged between fixed words, and the two line breaks
            // leave one empty row before the first record.
            string versionRow = "TrakPro Version " + version + " ASCII Data File";

            csvDoc.Append(versionRow)
                .AppendLine()
                .AppendLine();
        }

        public void AddTestDataRecords(List<TestDataRecord> records, bool unitsInMicroGrams)
        {
            foreach (TestDataRecord record in records)
            {
                AddTestDataRecord(record, unitsInMicroGrams);
            }
        }

        /// <summary>
        /// Block order is fixed: header, main statistics and calibration, the secondary pair only
        /// when SecondaryCalFactorActive, then the data table, whose columns depend on both active
        /// flags.
        /// </summary>
        public void AddTestDataRecord(TestDataRecord record, bool unitsInMicroGrams)
        {
            WriteTestHeader(record);
            WriteTestChannelStatistics(record, Channel_Sel.MainCalFactor, unitsInMicroGrams);
            WriteTestCalibration(record, Channel_Sel.MainCalFactor);
            if (record.SecondaryCalFactorActive)
            {
                WriteTestChannelStatistics(record, Channel_Sel.SecondaryCalFactor, unitsInMicroGrams);
                WriteTestCalibration(record, Channel_Sel.SecondaryCalFactor);
            }
            WriteTestData(record, unitsInMicroGrams);
        }

        /// <summary>
        /// Can be called at any point; it returns everything appended so far and leaves the builder
        /// intact, so later records keep accumulating.
        /// </summary>
        public string GetCSVString()
        {
            return csvDoc.ToString();
        }

        /// <summary>
        /// Writes ten label/value rows, with the label in the first column and the raw value in the
        /// second, followed by a blank line.
        /// </summary>
        private void WriteTestHeader(TestDataRecord record)
        {
            // Integer division splits the log interval: 90500 ms gives 90 s, so minute 1 becomes
            // "01" and second 30 becomes "30", written 01:30; PadLeft only pads, so minutes above
            // 99 keep all digits.
            string sampleMinute = (record.SampleTimeMilliseconds / 1000 / 60).ToString().PadLeft(2, '0');
            string sampleSecond = (record.SampleTimeMilliseconds / 1000 % 60).ToString().PadLeft(2, '0');

            csvDoc.Append("Instrument Name:").Append(delimiter).Append(record.InstrumentName).AppendLine();
            csvDoc.Append("Model Number:").Append(delimiter).Append(record.ModelNumber).AppendLine();
            csvDoc.Append("Serial Number:").Append(delimiter).Append(record.SerialNumber).AppendLine();
            csvDoc.Append("Test Name:").Append(delimiter).Append(record.Name).AppendLine();
            csvDoc.Append("Start Date:").Append(delimiter).Append(record.TestStartTime.ToString("MM/dd/yyyy")).AppendLine();
            csvDoc.Append("Start Time:").Append(delimiter).Append(record.TestStartTime.ToString("HH:mm:ss")).AppendLine();
            csvDoc.Append("Duration (dd:hh:mm:ss):").Append(delimiter).Append(record.Duration).AppendLine();
            csvDoc.Append("Log Interval (mm:ss):").Append(delimiter).Append(sampleMinute + ":" + sampleSecond).AppendLine();
            csvDoc.Append("Number of points:").Append(delimiter).Append(record.NumberOfDataPoints).AppendLine();
            csvDoc.Append("Description:").Append(delimiter).Append(record.Description).AppendLine();
            csvDoc.AppendLine();
        }

        /// <summary>
        /// Writes the statistics table for one factor: a row of channel names, then unit, average,
        /// minimum, maximum, their times and dates, and TWA rows, with one column per channel.
        /// </summary>
        private void WriteTestChannelStatistics(TestDataRecord record, Channel_Sel channel_sel, bool unitsInMicroGrams)
        {
            // Scale applied to every statistic in microgram mode; 1 leaves the stored values
            // unchanged and 1000 multiplies them.
            int cfactor = 1;
            if (unitsInMicroGrams)
            {
                cfactor = 1000;
            }

            // Setup twa if haven't already done so
            if (channel_sel == Channel_Sel.MainCalFactor)
            {
                // Only the first channel is checked, so TWA is recalculated for the record only
                // when that channel lacks one.
                if (record.ChannelStatistics.Count > 0 &&
                    !record.ChannelStatistics[0].TWA.HasValue)
                {
                    record.CalculateTWA();
                }
            }
            else
            {
                if (record.ChannelStatistics.Count > 0 &&
                    !record.ChannelStatistics[0].SecondaryTWA.HasValue)
                {
                    record.CalculateSecondaryTWA();
                }
            }

            // if dates aren't set calculate the min and max date
            if (record.ChannelStatistics.Count > 0 && record.ChannelStatistics[0].MinimumDate == DateTime.MinValue)
            {
                record.CalculateMinimumMaximumDate();
            }


            // Header row repeats the record's MCName or RCName once per channel, and only when the
            // selected factor is active; otherwise the Remove below takes off the label's own
            // delimiter.
            csvDoc.Append("Statistics Channel: ").Append(delimiter);
            foreach (ChannelStatistics cs in record.ChannelStatistics)
            {
                if (channel_sel == Channel_Sel.MainCalFactor && record.MainCalFactorActive)
                {
                    csvDoc.Append(record.MCName).Append(delimiter);
                }

                if (Channel_Sel.SecondaryCalFactor == channel_sel && record.SecondaryCalFactorActive)
                {
                    csvDoc.Append(record.RCName).Append(delimiter);
                }
            }
            // Drops the final delimiter; every row below ends the same way.
            csvDoc.Remove(csvDoc.Length - 1, 1).AppendLine();

            // Each row starts with an empty field, which puts the label in the second column and
            // the values from the third.
            csvDoc.Append(delimiter).Append("Units:").Append(delimiter);
            foreach (ChannelStatistics cs in record.ChannelStatistics)
            {
                // In microgram mode every column shows the micrograms-per-cubic-meter unit,
                // whatever the channel's own unit is.
                if (unitsInMicroGrams)
                {
                    csvDoc.Append(UnitOfMeasure.MicrogramsPerCubicMeter.ToDisplayString()).Append(delimiter);
                }
                else
                {
                    csvDoc.Append(cs.Unit.ToDisplayString()).Append(delimiter);
                }
            }
            csvDoc.Remove(csvDoc.Length - 1, 1).AppendLine();

            csvDoc.Append(delimiter).Append("Average:").Append(delimiter);

            // With a comma-decimal culture and a ',' delimiter, "1,500" is written in quotes so it
            // stays one field; if reading the separator throws, values stay unquoted.
            string format = "{0}";
            try
            {
                if (ci.NumberFormat.NumberDecimalSeparator[0] == delimiter)
                {
                    format = "\"{0}\"";
                }
            }
            catch
            {
            }

            // Each channel gets a field even when the selected factor is inactive, in which case
            // the field is left empty.
            foreach (ChannelStatistics cs in record.ChannelStatistics)
            {
                if (channel_sel == Channel_Sel.MainCalFactor && record.MainCalFactorActive)
                {
                    // The value is rounded to three significant digits before scaling, then
                    // printed with three decimals: a rounded 0.0123 times 1000 gives 12.3, written
                    // "12.300".
                    csvDoc.AppendFormat(format,((cs.Average.RoundToSignificantDigits(3)) * cfactor).ToString("F03", ci));
                }

                if (Channel_Sel.SecondaryCalFactor == channel_sel && record.SecondaryCalFactorActive)
                {
                    // Secondary statistics are nullable, and .Value needs them set whenever the
                    // secondary factor is active.
                    csvDoc.AppendFormat(format, ((cs.SecondaryAverage.RoundToSignificantDigits(3)).Value * cfactor).ToString("F03", ci));
                }

                csvDoc.Append(delimiter);
            }
            csvDoc.Remove(csvDoc.Length - 1, 1).AppendLine();

            csvDoc.Append(delimiter).Append("Minimum:").Append(delimiter);
            foreach (ChannelStatistics cs in record.ChannelStatistics)
            {
                if (channel_sel == Channel_Sel.MainCalFactor && record.MainCalFactorActive)
                {
                    csvDoc.AppendFormat(format,((cs.Minimum.RoundToSignificantDigits(3)) * cfactor).ToString("F03", ci));
                }

                if (Channel_Sel.SecondaryCalFactor == channel_sel && record.SecondaryCalFactorActive)
                {
                    csvDoc.AppendFormat(format, ((cs.SecondaryMinimum.RoundToSignificantDigits(3)).Value * cfactor).ToString("F03", ci));
                }

                csvDoc.Append(delimiter);
            }
            csvDoc.Remove(csvDoc.Length - 1, 1).AppendLine();

            // The time and date rows ignore the factor selection and write every channel's minimum
            // date, which is calculated above while it is still DateTime.MinValue.
            csvDoc.Append(delimiter).Append("Time of Minimum:").Append(delimiter);
            foreach (ChannelStatistics cs in record.ChannelStatistics)
            {
                csvDoc.Append(cs.MinimumDate.ToString("HH:mm:ss")).Append(delimiter);
            }
            csvDoc.Remove(csvDoc.Length - 1, 1).AppendLine();

            csvDoc.Append(delimiter).Append("Date of Minimum:").Append(delimiter);
            foreach (ChannelStatistics cs in record.ChannelStatistics)
            {
                csvDoc.Append(cs.MinimumDate.ToString("MM/dd/yyyy")).Append(delimiter);
            }
            csvDoc.Remove(csvDoc.Length - 1, 1).AppendLine();

            csvDoc.Append(delimiter).Append("Maximum:").Append(delimiter);
            foreach (ChannelStatistics cs in record.ChannelStatistics)
            {
                if (channel_sel == Channel_Sel.MainCalFactor && record.MainCalFactorActive)
                {
                    csvDoc.AppendFormat(format,((cs.Maximum.RoundToSignificantDigits(3)) * cfactor).ToString("F03", ci));
                }

                if (Channel_Sel.SecondaryCalFactor == channel_sel && record.SecondaryCalFactorActive)
                {
                    csvDoc.AppendFormat(format, ((cs.SecondaryMaximum.RoundToSignificantDigits(3)).Value * cfactor).ToString("F03", ci));
                }

                csvDoc.Append(delimiter);
            }
            csvDoc.Remove(csvDoc.Length - 1, 1).AppendLine();

            csvDoc.Append(delimiter).Append("Time of Maximum:").Append(delimiter);
            foreach (ChannelStatistics cs in record.ChannelStatistics)
            {
                csvDoc.Append(cs.MaximumDate.ToString("HH:mm:ss")).Append(delimiter);
            }
            csvDoc.Remove(csvDoc.Length - 1, 1).AppendLine();

            csvDoc.Append(delimiter).Append("Date of Maximum:").Append(delimiter);
            foreach (ChannelStatistics cs in record.ChannelStatistics)
            {
                csvDoc.Append(cs.MaximumDate.ToString("MM/dd/yyyy")).Append(delimiter);
            }
            // The extra line break leaves a blank row before the TWA row.
            csvDoc.Remove(csvDoc.Length - 1, 1).AppendLine().AppendLine();

            csvDoc.Append(delimiter).Append("TWA:").Append(delimiter);
            foreach (ChannelStatistics cs in record.ChannelStatistics)
            {
                // N/A is written when the selected factor is active but its TWA is missing, or
                // when the selected TWA is negative; a null TWA makes the < 0 comparison false, so
                // an inactive factor falls through to an empty field.
                if ((channel_sel == Channel_Sel.MainCalFactor && record.MainCalFactorActive &&
                     !cs.TWA.HasValue) || 
                    (Channel_Sel.SecondaryCalFactor == channel_sel && 
                     record.SecondaryCalFactorActive && !cs.SecondaryTWA.HasValue) ||
                     (channel_sel == Channel_Sel.MainCalFactor ? cs.TWA : cs.SecondaryTWA) < 0)
                {
                    csvDoc.Append("N/A").Append(delimiter);
                    continue;
                }

                if (channel_sel == Channel_Sel.MainCalFactor && record.MainCalFactorActive)
                {
                    csvDoc.AppendFormat(format,((cs.TWA.Value.RoundToSignificantDigits(3)) * cfactor).ToString("F03", ci));
                }

                if (Channel_Sel.SecondaryCalFactor == channel_sel && record.SecondaryCalFactorActive)
                {
                    csvDoc.AppendFormat(format, ((cs.SecondaryTWA.Value.RoundToSignificantDigits(3)) * cfactor).ToString("F03", ci));
                }

                csvDoc.Append(delimiter);
            }
            // A blank line ends the statistics block before the calibration block.
            csvDoc.Remove(csvDoc.Length - 1, 1).AppendLine().AppendLine();
        }

        /// <summary>
        /// Writes sensor names, factor values, calibration dates and calibration names, one column
        /// per channel, using the same row layout as the statistics table.
        /// </summary>
        private void WriteTestCalibration(TestDataRecord record, Channel_Sel channel_sel)
        {
            csvDoc.Append("Calibration Sensor: ").Append(delimiter);
            foreach (ChannelStatistics cs in record.ChannelStatistics)
            {
                csvDoc.Append(cs.Name).Append(delimiter);
            }
            csvDoc.Remove(csvDoc.Length - 1, 1).AppendLine();

            // Same quoting rule as the statistics, computed here without a guard around the
            // separator index.
            string format = ci.NumberFormat.NumberDecimalSeparator[0] == delimiter ? "\"{0}\"" : "{0}";
            csvDoc.Append(delimiter).Append("Cal factor:").Append(delimiter);
            foreach (ChannelStatistics cs in record.ChannelStatistics)
            {
                if (channel_sel == Channel_Sel.MainCalFactor && record.MainCalFactorActive)
                {
                    // The main factor uses "F", whose number of decimals comes from the culture's
                    // NumberDecimalDigits; the secondary factor uses "P2", so 0.05 becomes 5.00
                    // with the culture's percent sign.
                    csvDoc.AppendFormat(format, cs.GetCalFactor().ToString("F", ci));
                }

                if (Channel_Sel.SecondaryCalFactor == channel_sel && record.SecondaryCalFactorActive)
                {
                    csvDoc.AppendFormat(format, cs.GetSecondaryCalFactor().ToString("P2", ci));
                }

                csvDoc.Append(delimiter);
            }
            csvDoc.Remove(csvDoc.Length - 1, 1).AppendLine();

            csvDoc.Append(delimiter).Append("Cal date:").Append(delimiter);
            foreach (ChannelStatistics cs in record.ChannelStatistics)
            {
                // The date row always uses GetCalFactorDate, whichever factor is selected.
                csvDoc.Append(cs.GetCalFactorDate().ToString("MM/dd/yyyy")).Append(delimiter);
            }
            csvDoc.Remove(csvDoc.Length - 1, 1).AppendLine();

            csvDoc.Append(delimiter).Append("Cal name:").Append(delimiter);
            foreach (ChannelStatistics cs in record.ChannelStatistics)
            {
                // As in the header row, an inactive factor adds no field, so this row can have
                // fewer columns than the others.
                if (channel_sel == Channel_Sel.MainCalFactor && record.MainCalFactorActive)
                {
                    csvDoc.Append(cs.GetCalFactorName()).Append(delimiter);
                }

                if (Channel_Sel.SecondaryCalFactor == channel_sel && record.SecondaryCalFactorActive)
                {
                    csvDoc.Append(cs.GetSecondaryCalFactorName()).Append(delimiter);
                }
            }
            csvDoc.Remove(csvDoc.Length - 1, 1).AppendLine().AppendLine();
        }

        /// <summary>
        /// Writes a column-name row, a row of units and format patterns, then one row per data
        /// point holding the date, the time and each channel's main and/or secondary value.
        /// </summary>
        private void WriteTestData(TestDataRecord record, bool unitsInMicroGrams)
        {
            //Header
            csvDoc.Append("Date").Append(delimiter).Append("Time").Append(delimiter);
            // Column names come from the record rather than from each channel, so every channel
            // repeats MCName and/or RCName.
            foreach (ChannelStatistics cs in record.ChannelStatistics)
            {
                if (record.MainCalFactorActive) csvDoc.Append(record.MCName + delimiter);
                if (record.SecondaryCalFactorActive) csvDoc.Append(record.RCName + delimiter);
            }
            csvDoc.Remove(csvDoc.Length - 1, 1).AppendLine();

            //Units
            csvDoc.Append("MM/dd/yyyy").Append(delimiter).Append("HH:mm:ss").Append(delimiter);
            // The format patterns serve as the units of the date and time columns, and each
            // channel then gets one unit per active factor, matching the header.
            foreach (ChannelStatistics cs in record.ChannelStatistics)
            {
                if (record.MainCalFactorActive)
                {
                    if (unitsInMicroGrams)
                    {
                        csvDoc.Append(UnitOfMeasure.MicrogramsPerCubicMeter.ToDisplayString()).Append(delimiter);
                    }
                    else
                    {
                        csvDoc.Append(cs.Unit.ToDisplayString()).Append(delimiter);
                    }                  
                }

                if (record.SecondaryCalFactorActive)
                {
                    if (unitsInMicroGrams)
                    {
                        csvDoc.Append(UnitOfMeasure.MicrogramsPerCubicMeter.ToDisplayString()).Append(delimiter);
                    }
                    else
                    {
                        csvDoc.Append(cs.Unit.ToDisplayString()).Append(delimiter);
                    }
                }
            }
            csvDoc.Remove(csvDoc.Length - 1, 1).AppendLine();


            // Same guarded quoting rule as the statistics table.
            string format = "{0}";
            try
            {
                if (ci.NumberFormat.NumberDecimalSeparator[0] == delimiter)
                {
                    format = "\"{0}\"";
                }
            }
            catch
            {
            }

            //Values
            foreach (TimeStampedNumericValue value in record.DataPoints)
            {
                // Values line up with the header only when each data point has as many
                // ChannelValues as the record has ChannelStatistics.
                csvDoc.Append(value.Timestamp.ToString("MM/dd/yyyy"))
                    .Append(delimiter)
                    .Append(value.Timestamp.ToString("HH:mm:ss"))
                    .Append(delimiter);

                foreach (NumericValue nv in value.ChannelValues)
                {
					if (record.MainCalFactorActive)
					{
						// Microgram values are scaled by 1000 and written without decimals, so a
						// rounded 0.0123 gives 12.3, written "12"; otherwise three decimals are
						// kept.
						if (unitsInMicroGrams)
						{
                            csvDoc.AppendFormat(format,
                                                       ((nv.Value.RoundToSignificantDigits(3)) * 1000).ToString("F0", ci));
						}
						else
						{
							csvDoc.AppendFormat(format,nv.Value.RoundToSignificantDigits(3).ToString("F03", ci));
						}
						csvDoc.Append(delimiter);
					}

					if (record.SecondaryCalFactorActive)
					{
						if (unitsInMicroGrams)
						{
                            csvDoc.AppendFormat(format,
                                                       ((nv.SecondaryValue.RoundToSignificantDigits(3)).Value * 1000).ToString("F0", ci));
						}
						else
						{
							csvDoc.AppendFormat(format,((nv.SecondaryValue.RoundToSignificantDigits(3)).Value).ToString("F03", ci));
						}
						csvDoc.Append(delimiter);
					}
            	}

                // Removes the data row's last delimiter before ending the line.
                csvDoc.Remove(csvDoc.Length - 1, 1).AppendLine();
            }

            // A blank line separates this record from the next record's header.
            csvDoc.AppendLine();
        }
    }
}
