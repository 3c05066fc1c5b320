/*
 * Checks the test record model and its helpers. The tests cover how AddChannel builds points, how
 * TWA and the minimum and maximum dates are worked out, and how STEL links and alarm flags behave.
 * They also cover which stored type metadata picks, how values round to significant digits and how
 * much memory a logging program needs. Record builds a one-channel record whose points lie a
 * minute apart from Start, and AddResponse adds secondary values on top of such a record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ralrara.Data;
using SelvaBex.Am5xx;
using Xunit;

namespace TrakPro.Tests
{
    public class DataTests
    {
        /// <summary>
        /// A fixed start time, so expected timestamps can be written as offsets from it.
        /// </summary>
        static readonly DateTime Start = new DateTime(2024, 3, 5, 14, 0, 0);

        /// <summary>
        /// Point i lies i minutes after Start, and the test length is set apart from the point
        /// count. The channel average is fixed at 2.0 whatever the values are, and the channel's
        /// cal factor is 1.5.
        /// </summary>
        internal static TestDataRecord Record(TimeSpan length, params double[] values)
        {
            TestDataRecord record = new TestDataRecord { TestStartTime = Start, TestEndTime = Start + length, NumberOfDataPoints = values.Length };
            DateTime[] times = new DateTime[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                times[i] = Start.AddMinutes(i);
            }
            Assert.True(record.AddChannel(values, times, UnitOfMeasure.MilligramsPerCubicMeter, TypeOfMeasure.TwaMeasure, "Dust", 2.0, values.Min(), values.Max(), DateTime.MinValue, DateTime.MinValue, 1.5, Start.Date));
            return record;
        }

        /// <summary>
        /// Turns on the record's secondary (response) cal factor with its statistics and values.
        /// </summary>
        internal static void AddResponse(TestDataRecord record)
        {
            // The secondary statistics are fixed numbers and are not worked out from the points.
            record.SecondaryCalFactorActive = true;
            foreach (ChannelStatistics stats in record.ChannelStatistics)
            {
                stats.SecondaryAverage = 0.8;
                stats.SecondaryMinimum = 0.25;
                stats.SecondaryMaximum = 0.75;
                stats.SetSecondaryCalFactor(0.1);
                stats.SetSecondaryCalFactorName("Response cal");
            }
            foreach (TimeStampedNumericValue point in record.DataPoints)
            {
                foreach (NumericValue value in point.ChannelValues)
                {
                    // Each secondary value is a quarter of the primary value, so 2 becomes 0.5.
                    value.SecondaryValue = value.Value / 4;
                }
            }
        }

        [Fact]
        public void Twa_weighs_the_average_over_eight_hours_and_is_minus_one_under_fifteen_minutes()
        {
            // One hour of data with the fixed channel average of 2.0; the values 1, 2 and 3 do not
            // enter the TWA.
            TestDataRecord record = Record(TimeSpan.FromHours(1), 1, 2, 3);
            record.ChannelStatistics[0].SecondaryAverage = 4.0;
            record.CalculateTWA();
            record.CalculateSecondaryTWA();
            // TWA is the average times the test hours over eight: 2.0 × 1 / 8 = 0.25. The
            // secondary TWA uses its own average: 4.0 × 1 / 8 = 0.5.
            Assert.Equal(0.25, record.ChannelStatistics[0].TWA);
            Assert.Equal(0.5, record.ChannelStatistics[0].SecondaryTWA);

            record.ChannelStatistics[0].SecondaryAverage = null;
            record.CalculateSecondaryTWA();
            // With no secondary average, the secondary TWA is -1 and not zero.
            Assert.Equal(-1, record.ChannelStatistics[0].SecondaryTWA);

            // Fourteen minutes is under fifteen minutes, so both TWAs come out as -1.
            TestDataRecord shortRecord = Record(TimeSpan.FromMinutes(14), 1, 2, 3);
            shortRecord.CalculateTWA();
            shortRecord.CalculateSecondaryTWA();
            Assert.Equal(-1, shortRecord.ChannelStatistics[0].TWA);
            Assert.Equal(-1, shortRecord.ChannelStatistics[0].SecondaryTWA);
        }

        [Fact]
        public void Minimum_and_maximum_dates_come_from_the_points_holding_those_values()
        {
            // The values 2, 5, 1 and 3 sit at minutes 0 to 3, so the maximum 5 is at minute 1 and
            // the minimum 1 is at minute 2.
            TestDataRecord record = Record(TimeSpan.FromHours(1), 2, 5, 1, 3);
            record.CalculateMinimumMaximumDate();
            Assert.Equal(Start.AddMinutes(1), record.ChannelStatistics[0].MaximumDate);
            Assert.Equal(Start.AddMinutes(2), record.ChannelStatistics[0].MinimumDate);
        }

        [Fact]
        public void AddChannel_makes_points_for_the_first_channel_and_extends_them_for_the_next()
        {
            // Two values give two points one minute apart, and each point holds the first
            // channel's unit.
            TestDataRecord record = Record(TimeSpan.FromHours(1), 1, 2);
            Assert.Equal(2, record.DataPoints.Count);
            Assert.Equal(Start.AddMinutes(1), record.DataPoints[1].Timestamp);
            Assert.Equal(1.5, record.ChannelStatistics[0].GetCalFactor());
            Assert.Equal(UnitOfMeasure.MilligramsPerCubicMeter, record.DataPoints[0].ChannelValues[0].Unit);

            DateTime[] times = { Start, Start.AddMinutes(1) };
            // A second channel whose times match the existing points is added to those points as
            // channel index 1; no new points are made.
            Assert.True(record.AddChannel(new[] { 7.0, 8.0 }, times, UnitOfMeasure.DegreesC, TypeOfMeasure.NA, "Temp", 7.5, 7, 8, Start, Start, 1, Start));
            Assert.Equal(2, record.NumberOfChannels);
            Assert.Equal(8.0, record.DataPoints[1].ChannelValues[1].Value);

            // Refused: one value for two times.
            Assert.False(record.AddChannel(new[] { 1.0 }, times, UnitOfMeasure.NA, TypeOfMeasure.NA, "Short", 1, 1, 1, Start, Start, 1, Start));
            // Refused: the second time, minute 5, does not match the existing point at minute 1.
            Assert.False(record.AddChannel(new[] { 1.0, 2.0 }, new[] { Start, Start.AddMinutes(5) }, UnitOfMeasure.NA, TypeOfMeasure.NA, "Late", 1, 1, 2, Start, Start, 1, Start));
            // On an empty record, two values against one time are refused as well.
            Assert.False(new TestDataRecord().AddChannel(new[] { 1.0, 2.0 }, new[] { Start }, UnitOfMeasure.NA, TypeOfMeasure.NA, "Odd", 1, 1, 2, Start, Start, 1, Start));
            Assert.Equal(2, record.NumberOfChannels);
            // A refused channel leaves no value behind, even where its first times matched.
            Assert.Equal(2, record.DataPoints[0].ChannelValues.Count);
        }

        [Fact]
        public void Stel_records_link_to_their_test_only_for_the_right_record_type()
        {
            TestDataRecord test = new TestDataRecord();
            // STEL links added before the alarm is set are kept, but they are listed only once the
            // test's STEL alarm is on.
            test.AddAssociatedStelRecordToTest("stel-1");
            test.AddAssociatedStelRecordToTest("stel-2");
            Assert.Empty(test.GetAssociatedStelRecordsForTest());
            test.SetStelAlarm(true);
            Assert.Equal(new List<string> { "stel-1", "stel-2" }, test.GetAssociatedStelRecordsForTest());

            // A STEL record takes a linked test GUID, while a Test record ignores one and answers
            // string.Empty.
            TestDataRecord stel = new TestDataRecord(TestDataRecordType.STEL);
            stel.SetAssociatedTestGuid(test.GUID);
            Assert.Equal(test.GUID, stel.GetAssociatedTestGuid());
            test.SetAssociatedTestGuid("other");
            Assert.Equal(string.Empty, test.GetAssociatedTestGuid());
            stel.SetStelAlarm(true);
            // A STEL record lists no linked STEL records, even with its alarm on.
            stel.AddAssociatedStelRecordToTest("stel-3");
            Assert.Empty(stel.GetAssociatedStelRecordsForTest());
        }

        [Fact]
        public void Alarm_flags_are_kept_apart_and_a_message_becomes_visible_metadata()
        {
            TestDataRecord record = new TestDataRecord();
            Assert.False(record.GetThresholdAlarm());
            // The name and message of a secondary threshold alarm become a visible metadata entry
            // keyed by the name.
            record.SetSecondaryThresholdAlarm(true, "Response alarm", "Over 5 ppm");
            record.SetDeviceFailureAlarm(true);
            record.SetSecondaryStelAlarm(false);
            Assert.True(record.GetSecondaryThresholdAlarm());
            Assert.True(record.GetDeviceFailureAlarm());
            Assert.False(record.GetThresholdAlarm());
            Assert.False(record.GetSecondaryStelAlarm());
            Assert.Equal("Over 5 ppm", record.VisibleMetadata["Response alarm"].Value);
            // Clearing the alarm needs only the flag.
            record.SetSecondaryThresholdAlarm(false);
            Assert.False(record.GetSecondaryThresholdAlarm());

            // Each NumericValue has its own alarm flags, apart from the record's, and setting its
            // secondary STEL flag leaves the primary one unset.
            NumericValue value = new NumericValue();
            value.SetSecondaryStelAlarm(true);
            Assert.True(value.GetSecondaryStelAlarm());
            Assert.False(value.GetStelAlarm());
        }

        [Fact]
        public void Metadata_is_stored_by_value_type_updated_in_place_and_refuses_an_unknown_type()
        {
            MetadataDictionary metadata = new MetadataDictionary();
            // Each value's type picks the class that stores it, so string, int, double, bool and
            // DateTime each get their own.
            metadata.AddOrUpdateMetadataDictionary("s", "text");
            metadata.AddOrUpdateMetadataDictionary("i", 42);
            metadata.AddOrUpdateMetadataDictionary("d", 1.25);
            metadata.AddOrUpdateMetadataDictionary("b", true);
            metadata.AddOrUpdateMetadataDictionary("t", Start);
            // A list is kept and written out as its items joined with a comma and a space.
            metadata.AddOrUpdateMetadataDictionary("l", new List<object> { "a", 2 });
            Assert.IsType<MetadataString>(metadata["s"]);
            Assert.IsType<MetadataInteger>(metadata["i"]);
            Assert.IsType<MetadataDouble>(metadata["d"]);
            Assert.IsType<MetadataBool>(metadata["b"]);
            Assert.IsType<MetadataDateTime>(metadata["t"]);
            Assert.Equal("a, 2", metadata["l"].ToString());

            // Updating an existing key with a value of another type replaces the entry, so the
            // count stays at 6 and i now holds a string.
            metadata.AddOrUpdateMetadataDictionary("i", "now text");
            Assert.Equal(6, metadata.Count);
            Assert.IsType<MetadataString>(metadata.GetMetadataObject("i"));
            Assert.Null(metadata.GetMetadataObject("missing"));

            object found;
            // TryGetMetadataValue hands back the plain value, not its wrapper class.
            Assert.True(metadata.TryGetMetadataValue("b", out found));
            Assert.Equal(true, found);
            // A float matches no supported type and throws NotImplementedException.
            Assert.Throws<NotImplementedException>(() => metadata.AddOrUpdateMetadataDictionary("f", 1.5f));
        }

        [Fact]
        public void RoundToSignificantDigits_keeps_the_leading_digits()
        {
            // The last argument of Assert.Equal is the number of decimal places compared. 1234.5
            // to 3 digits is 1230, and -0.0045678 keeps its sign and leading zeros, giving
            // -0.00457.
            Assert.Equal(1230, 1234.5.RoundToSignificantDigits(3), 9);
            Assert.Equal(-0.00457, (-0.0045678).RoundToSignificantDigits(3), 9);
            // Zero has no leading digit and stays 0.
            Assert.Equal(0, 0.0.RoundToSignificantDigits(3));
            // The nullable overload rounds a value the same way and passes null through.
            Assert.Equal(0.0123, ((double?)0.012345).RoundToSignificantDigits(3).Value, 9);
            Assert.Null(((double?)null).RoundToSignificantDigits(3));
        }

        [Fact]
        public void Logging_program_needs_memory_for_every_point_of_every_test()
        {
            // One hour at 10-second logging is 360 points per test, so two tests make 720 points
            // and need 2 percent of memory.
            LoggingProgramProperties program = new LoggingProgramProperties(2) { TestLength = TimeSpan.FromHours(1), LoggingInterval = TimeSpan.FromSeconds(10), NumberOfTests = 2 };
            // The number given to the constructor names the program.
            Assert.Equal("Program 2", program.ProgramName);
            Assert.Equal(2, program.PercentMemoryRequired);
            program.NumberOfTests = 70;
            // 70 tests make 25,200 points and need 51 percent.
            Assert.Equal(51, program.PercentMemoryRequired);
            // With no logging interval or test count set, the requirement is 0.
            Assert.Equal(0, new LoggingProgramProperties { TestLength = TimeSpan.FromHours(1) }.PercentMemoryRequired);
        }
    }
}
