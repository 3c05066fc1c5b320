/*
 * Models one recorded test: instrument details, start and end times, a list of timestamped data
 * points, a parallel list of per-channel statistics, and two metadata dictionaries (one
 * user-visible, one for application flags). AddChannel appends one value to every point and one
 * ChannelStatistics entry, which keeps position i in each point's ChannelValues tied to
 * ChannelStatistics[i]. CalculateTWA, CalculateSecondaryTWA and CalculateMinimumMaximumDate then
 * derive figures from those lists and the test times. The remaining extensions keep alarm flags
 * and the links between test and STEL records as ApplicationMetadata entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ralrara.Data
{
    public class TestDataRecord
    {
        public TestDataRecordType RecordType { get; set; }

        public string Name { get; set; }
        
        public string Description { get; set; }

        public string Location { get; set; }

        public DateTime TestStartTime { get; set; }
        
        public DateTime TestEndTime { get; set; }

        /// <summary>
        /// Formats end minus start as days:hours:minutes:seconds, so 1 day 2 h 3 min 4 s gives
        /// 01:02:03:04. A negative span prints without a minus sign, because the custom format has
        /// no sign.
        /// </summary>
        public string Duration
        {
            get
            {
                return this.TestEndTime.Subtract(this.TestStartTime).ToString(@"dd\:hh\:mm\:ss");
            }
        }

        public int SampleTimeMilliseconds { get; set; }

        public int Index { get; set; }

        /// <summary>
        /// Set by callers and not kept in step with DataPoints. AddChannel leaves it untouched, and
        /// HasDataPoints tests this value rather than DataPoints.Count.
        /// </summary>
        public int NumberOfDataPoints { get; set; }

        /// <summary>
        /// This is derived from the ChannelStatistics. Doing this, avoids validity check issues between the ChannelStatistics collection and this number.
        /// </summary>
        public int NumberOfChannels 
        { 
            get
            { 
                return ChannelStatistics == null ? 0 : ChannelStatistics.Count(); 
            }
        }

        public string InstrumentName { get; set; }

        public string ModelNumber { get; set; }

        public string SerialNumber { get; set; }

        public string FirmwareVersion { get; set; }
        
        public DateTime LastFactoryCalibration { get; set; }

        /// <summary>
        /// Each point has a Timestamp and a ChannelValues list whose order matches
        /// ChannelStatistics.
        /// </summary>
        protected List<TimeStampedNumericValue> testDataValues = new List<TimeStampedNumericValue>();

        public List<TimeStampedNumericValue> DataPoints
        {
            get
            {
                return testDataValues;
            }
        }

        /// <summary>
        /// The Set*Alarm extensions write their optional message entries here.
        /// </summary>
        protected MetadataDictionary metadata = new MetadataDictionary();

        /// <summary>
        /// Provides user viewable metadata about the TestDataRecord
        /// </summary>
        public MetadataDictionary VisibleMetadata 
        { 
            get
            {
                return metadata;
            }
            set
            {
                metadata = value;
            }
        }

        protected MetadataDictionary applicationMetadata = new MetadataDictionary();

        /// <summary>
        /// Provides Metadata about the TestDataRecord. This Metadata will *not* get saved to the Cix Data File.
        /// </summary>
        public MetadataDictionary ApplicationMetadata 
        { 
            get
            {
                return applicationMetadata;
            }
            set
            {
                applicationMetadata = value;
            }
        }

        protected List<ChannelStatistics> channelStatistics = new List<ChannelStatistics>();

        /// <summary>
        /// Channel Stats are stored here.
        /// </summary>
        public List<ChannelStatistics> ChannelStatistics
        {
            get
            {
                return channelStatistics;
            }
        }

        public string MCName { get; set; }

        public string RCName { get; set; }

        public bool EnableMCGraph { get; set; }

        public bool EnableRCGraph { get; set; }

        public bool MainCalFactorActive { get; set; }

        public bool SecondaryCalFactorActive { get; set; }     

        /// <summary>
        /// Interesting way to get a Guid string from a TestDataRecord.
        /// </summary>
        public string GUID
        {
            get
            {
                // Joins eleven fields with dots and rebuilds the string on every read. Times
                // appear as DateTime.ToBinary values, enums by name and bools as True or False.
                // Records with equal values in all these fields give the same string, and changing
                // any of them, MCName for example, changes it.
                return string.Format("{0}.{1}.{2}.{3}.{4}.{5}.{6}.{7}.{8}.{9}.{10}", (new object[] { 
                                                                                                    this.ModelNumber, 
                                                                                                    this.SerialNumber, 
                                                                                                    this.TestStartTime.ToBinary(), 
                                                                                                    this.TestEndTime.ToBinary(), 
                                                                                                    this.RecordType,
                                                                                                    this.MainCalFactorActive,
                                                                                                    this.SecondaryCalFactorActive,
                                                                                                    this.EnableMCGraph,
                                                                                                    this.EnableRCGraph,
                                                                                                    this.MCName,
                                                                                                    this.RCName
                                                                                                }));
            }
        }

        /// <summary>
        /// Tests the NumberOfDataPoints property, so a record filled only by AddChannel still
        /// returns false until that property is set.
        /// </summary>
        public bool HasDataPoints()
        {
            return this.NumberOfDataPoints > 0 && this.testDataValues != null;
        }

        public TestDataRecord()
        {
            Initialize();
        }

        public TestDataRecord(TestDataRecordType recordType)
        {
            // Initialize runs first and sets RecordType to Test, so the given type must be
            // assigned after it.
            Initialize();
            this.RecordType = recordType;
        }

        private void Initialize()
        {
            RecordType = TestDataRecordType.Test;
            Index = 0;

            // Text fields start as empty strings, not null.
            InstrumentName = "";
            SerialNumber = "";
            ModelNumber = "";
            FirmwareVersion = "";
            Name = "";
            Description = "";
            Location = "";
            LastFactoryCalibration = DateTime.MinValue;
            TestStartTime = DateTime.MinValue;
            // With the end at MaxValue and the start at MinValue, Duration and the TWA
            // calculations see a span of nearly ten thousand years until real times are assigned.
            TestEndTime = DateTime.MaxValue;

            MCName = "MC";
            RCName = "RC";

            EnableMCGraph = false;
            EnableRCGraph = false;

            // By default only the main cal factor is marked active.
            MainCalFactorActive = true;
            SecondaryCalFactorActive = false;          
        }

        /// <summary>
        /// Both helpers go through AddOrUpdateMetadataDictionary, so a null value throws and any
        /// earlier entry with the same key is replaced.
        /// </summary>
        public void AddOrUpdateVisibleMetadata(string key, object value)
        {
            VisibleMetadata.AddOrUpdateMetadataDictionary(key, value);
        }

        public void AddOrUpdateApplicationMetadata(string key, object value)
        {
            ApplicationMetadata.AddOrUpdateMetadataDictionary(key, value);
        }
    }
    

    /// <summary>
    /// Primary and Secondary Alarm in Test records and STEL, statistics and associated records.
    /// You use SetApplicationMetadata methods on TestDataRecord 
    /// </summary>
    public static class TestDataRecordExtensions
    {
        /// <summary>
        /// Sets each channel's TWA to Average × test minutes ÷ 480, rounded to 3 decimals. For
        /// example, Average 10 over 4 hours (14400 s, 240 min) gives 10 × 240 ÷ 480 = 5.0. Spans
        /// under 900 seconds get -1 instead, and a span of exactly 900 seconds is calculated.
        /// </summary>
        public static void CalculateTWA(this TestDataRecord tdr)
        {
            TimeSpan tSpan = tdr.TestEndTime - tdr.TestStartTime;

            foreach (ChannelStatistics Cs in tdr.ChannelStatistics)
            {
                if (tSpan.TotalSeconds < 900) // TWA only calculated for record times greater than 15 minutes
                {
                    Cs.TWA = -1;
                }
                else
                {
                    double tWATemp = Cs.Average;
                    tWATemp *= tSpan.TotalSeconds;
                    tWATemp /= 60;
                    tWATemp /= 480; //(8 hour TWA)
                    Cs.TWA = Math.Round(tWATemp, 3);
                }
            }
        }

        /// <summary>
        /// Same formula as CalculateTWA but from SecondaryAverage. A channel without a secondary
        /// average gets SecondaryTWA -1, as does every channel when the span is under 900 seconds.
        /// </summary>
        public static void CalculateSecondaryTWA(this TestDataRecord tdr)
        {
            TimeSpan tSpan = tdr.TestEndTime - tdr.TestStartTime;

            foreach (ChannelStatistics Cs in tdr.ChannelStatistics)
            {
                if (tSpan.TotalSeconds < 900)  // TWA only calculated for record times greater than 15 minutes
                {
                    Cs.SecondaryTWA = -1;
                }
                else
                {
                    if (Cs.SecondaryAverage.HasValue)
                    {
                        double tWATemp = (double)Cs.SecondaryAverage;
                        tWATemp *= tSpan.TotalSeconds;
                        tWATemp /= 60;
                        tWATemp /= 480; //(8 hour TWA)
                        Cs.SecondaryTWA = Math.Round(tWATemp, 3);
                    }
                    else
                    {
                        Cs.SecondaryTWA = -1;
                    }
                }
            }
        }

        /// <summary>
        /// Walks the points in list order and, for channel i, stamps MaximumDate or MinimumDate
        /// with each timestamp whose value equals the stored Maximum or Minimum, so the last
        /// matching point wins. Values 3, 5, 5 at t1, t2, t3 with Maximum 5 give MaximumDate t3.
        /// The comparison is exact, so a Maximum or Minimum that matches no sample leaves its date
        /// unchanged.
        /// </summary>
        public static void CalculateMinimumMaximumDate(this TestDataRecord tdr)
        {
            foreach (TimeStampedNumericValue tsnv in tdr.DataPoints)
            {
                // Each point's ChannelValues must not outnumber ChannelStatistics; a point with
                // more values than there are statistics throws ArgumentOutOfRangeException.
                for (int i = 0; i < tsnv.ChannelValues.Count; i++)
                {
                    if (tdr.ChannelStatistics[i].Maximum == tsnv.ChannelValues[i].Value)
                        tdr.ChannelStatistics[i].MaximumDate = tsnv.Timestamp;
                    if (tdr.ChannelStatistics[i].Minimum == tsnv.ChannelValues[i].Value)
                        tdr.ChannelStatistics[i].MinimumDate = tsnv.Timestamp;
                }
            }
        }

        /// <summary>
        /// Adds one channel's samples and statistics, and returns false with a console message when
        /// the arrays don't fit. The caller supplies avg, min, max and their dates. Only avg is
        /// rounded (to 3 decimals), so min and max keep the exact values that
        /// CalculateMinimumMaximumDate compares against. The cal factor and its date are stored as
        /// metadata with an empty cal factor name.
        /// </summary>
        public static bool AddChannel(this TestDataRecord tdr, double[] values, DateTime[] times, UnitOfMeasure unit,
                                    Ralrara.Data.TypeOfMeasure type, string channelName, double avg, double min, double max, 
                                    DateTime minDate, DateTime maxDate, double calFactor, DateTime calFactorDate)
        {
            // With existing points, the new samples must line up one-to-one with them, both by
            // count and by timestamp.
            if (tdr.DataPoints.Count != 0)
            {
                if (values.Length != tdr.DataPoints.Count || times.Length != tdr.DataPoints.Count)
                {
                    System.Console.WriteLine("Values and times need to have the same length as the datapoints");
                    return false;
                }

                // The statistics object is built first but added only after every value is
                // appended, so a failed call leaves ChannelStatistics unchanged.
                ChannelStatistics cs = new ChannelStatistics();
                cs.Name = channelName;
                cs.Type = type;
                cs.Unit = unit;
                cs.Maximum = max;
                cs.Minimum = min;
                cs.Average = Math.Round(avg, 3);
                cs.MaximumDate = maxDate;
                cs.MinimumDate = minDate;

                cs.SetCalFactor(calFactor);
                cs.SetCalFactorDate(calFactorDate);
                cs.SetCalFactorName("");

                for (int i = 0; i < tdr.DataPoints.Count; i++)
                {
                    // DateTime equality compares ticks only, not Kind, so a sample one tick off
                    // fails the whole channel.
                    if (tdr.DataPoints[i].Timestamp != times[i])
                    {
                        System.Console.WriteLine("Times are invalid.");
                        // Take back the values already added, so no partial channel is left.
                        for (int j = 0; j < i; j++)
                            tdr.DataPoints[j].ChannelValues.RemoveAt(tdr.DataPoints[j].ChannelValues.Count - 1);
                        return false;
                    }

                    // Appending to each point keeps the new value at the same index as the
                    // ChannelStatistics entry added below, provided every point held the same
                    // number of values beforehand.
                    NumericValue nv = new NumericValue();
                    nv.Name = "";
                    nv.Type = type;
                    nv.Unit = unit;
                    nv.Value = values[i];
                    tdr.DataPoints[i].ChannelValues.Add(nv);
                }

                tdr.ChannelStatistics.Add(cs);
            }
            else
            {
                // For the first channel, points are created from the arrays. Empty arrays add
                // statistics with no points and still return true, and the next call then takes
                // this branch again.
                if (values.Length != times.Length)
                {
                    System.Console.WriteLine("Values and times need to have the same length");
                    return false;
                }

                ChannelStatistics cs = new ChannelStatistics();
                cs.Name = channelName;
                cs.Type = type;
                cs.Unit = unit;
                cs.Maximum = max;
                cs.Minimum = min;
                cs.Average = Math.Round(avg, 3);
                cs.MaximumDate = maxDate;
                cs.MinimumDate = minDate;

                cs.SetCalFactor(calFactor);
                cs.SetCalFactorDate(calFactorDate);
                cs.SetCalFactorName("");

                for (int i = 0; i < values.Length; i++)
                {
                    // Creates one point per sample from its time, type, unit and value.
                    TimeStampedNumericValue tsnv = new TimeStampedNumericValue(times[i], 0, type, unit, values[i], "");
                    tdr.DataPoints.Add(tsnv);
                }

                tdr.ChannelStatistics.Add(cs);
            }

            return true;
        }

        /// <summary>
        /// Returns the stored STEL guid strings only for a Test record whose StelAlarm flag is
        /// true. Otherwise, or when no list is stored, the result is empty. The stored entry is
        /// cast to MetadataList, so anything else saved under that key throws InvalidCastException.
        /// </summary>
        public static List<string> GetAssociatedStelRecordsForTest(this TestDataRecord tdr)
        {
            List<string> ret = new List<string>();

            MetadataObject stelAssociated;

            if (tdr.RecordType == TestDataRecordType.Test && tdr.GetStelAlarm())
            {
                if (tdr.ApplicationMetadata.TryGetValue(ApplicationMetadataKeys.AssociatedStelGuidList, out stelAssociated))
                {
                    foreach (object o in ((MetadataList)stelAssociated).Value)
                    {
                        ret.Add(o.ToString());
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Reuses the stored list or creates one, whose constructor registers it in
        /// ApplicationMetadata, then adds the guid to that same List&lt;object&gt; in place.
        /// Duplicates are not checked. Neither RecordType nor the StelAlarm flag is set here, so
        /// GetAssociatedStelRecordsForTest returns these only once both conditions hold.
        /// </summary>
        public static void AddAssociatedStelRecordToTest(this TestDataRecord testDataRecord, string stelGuid)
        {
            MetadataList stelList = (MetadataList)testDataRecord.ApplicationMetadata.GetMetadataObject(ApplicationMetadataKeys.AssociatedStelGuidList);

            if (stelList == null)
            {
                stelList = new MetadataList(ApplicationMetadataKeys.AssociatedStelGuidList, new List<object>(), testDataRecord.ApplicationMetadata);
            }

            stelList.Value.Add(stelGuid);
        }

        /// <summary>
        /// Returns the stored test guid text only for STEL records, and string.Empty for other
        /// record types or when none is stored.
        /// </summary>
        public static string GetAssociatedTestGuid(this TestDataRecord tdr)
        {
            string ret = string.Empty;

            MetadataObject testGuid;

            if (tdr.RecordType == TestDataRecordType.STEL)
            {
                if (tdr.ApplicationMetadata.TryGetValue(ApplicationMetadataKeys.AssociatedTestGuidForSTELRecord, out testGuid))
                {
                    ret = testGuid.ToString();
                }
            }

            return ret;
        }

        /// <summary>
        /// Writes a MetadataString that registers itself under the key and replaces any earlier
        /// guid. RecordType is not checked here, though GetAssociatedTestGuid reads the guid back
        /// only for STEL records.
        /// </summary>
        public static void SetAssociatedTestGuid(this TestDataRecord stelRecord, string testGuid)
        {
            new MetadataString(ApplicationMetadataKeys.AssociatedTestGuidForSTELRecord, testGuid, stelRecord.ApplicationMetadata);
        }

        /// <summary>
        /// An absent flag reads as false; a stored non-bool value throws when unboxed.
        /// </summary>
        public static bool GetStelAlarm(this TestDataRecord tdr)
        {
            MetadataObject metadataObject;
            return tdr.ApplicationMetadata.TryGetValue(ApplicationMetadataKeys.StelAlarmFlag, out metadataObject) ? (bool)metadataObject.Value : false;
        }

        public static bool GetSecondaryStelAlarm(this TestDataRecord tdr)
        {
            MetadataObject metadataObject;
            return tdr.ApplicationMetadata.TryGetValue(ApplicationMetadataKeys.SecondaryStelAlarmFlag, out metadataObject) ? (bool)metadataObject.Value : false;
        }

        /// <summary>
        /// Always writes the flag. When uiMessageKey is non-empty it also stores uiMessageValue in
        /// VisibleMetadata, which must then be non-null and of a supported type or
        /// AddOrUpdateMetadataDictionary throws. A later call with false and no key keeps any
        /// message entry already stored there.
        /// </summary>
        public static void SetStelAlarm(this TestDataRecord tdr, bool flag, string uiMessageKey = null, string uiMessageValue = null)
        {
            tdr.AddOrUpdateApplicationMetadata(ApplicationMetadataKeys.StelAlarmFlag, flag);

            if (!string.IsNullOrEmpty(uiMessageKey))
            {
                tdr.AddOrUpdateVisibleMetadata(uiMessageKey, uiMessageValue);
            }
        }

        public static void SetSecondaryStelAlarm(this TestDataRecord tdr, bool flag, string uiMessageKey = null, string uiMessageValue = null)
        {
            tdr.AddOrUpdateApplicationMetadata(ApplicationMetadataKeys.SecondaryStelAlarmFlag, flag);

            if (!string.IsNullOrEmpty(uiMessageKey))
            {
                tdr.AddOrUpdateVisibleMetadata(uiMessageKey, uiMessageValue);
            }
        }

        public static bool GetThresholdAlarm(this TestDataRecord tdr)
        {
            MetadataObject metadataObject;
            return tdr.ApplicationMetadata.TryGetValue(ApplicationMetadataKeys.ThresholdAlarmFlag, out metadataObject) ? (bool)metadataObject.Value : false;
        }

        public static void SetThresholdAlarm(this TestDataRecord tdr, bool flag, string uiMessageKey = null, string uiMessageValue = null)
        {
            tdr.AddOrUpdateApplicationMetadata(ApplicationMetadataKeys.ThresholdAlarmFlag, flag);

            if (!string.IsNullOrEmpty(uiMessageKey))
            {
                tdr.AddOrUpdateVisibleMetadata(uiMessageKey, uiMessageValue);
            }
        }

        public static bool GetSecondaryThresholdAlarm(this TestDataRecord tdr)
        {
            MetadataObject metadataObject;
            return tdr.ApplicationMetadata.TryGetValue(ApplicationMetadataKeys.SecondaryThresholdAlarmFlag, out metadataObject) ? (bool)metadataObject.Value : false;
        }

        public static void SetSecondaryThresholdAlarm(this TestDataRecord tdr, bool flag, string uiMessageKey = null, string uiMessageValue = null)
        {
            tdr.AddOrUpdateApplicationMetadata(ApplicationMetadataKeys.SecondaryThresholdAlarmFlag, flag);

            if (!string.IsNullOrEmpty(uiMessageKey))
            {
                tdr.AddOrUpdateVisibleMetadata(uiMessageKey, uiMessageValue);
            }
        }

        public static bool GetDeviceFailureAlarm(this TestDataRecord tdr)
        {
            MetadataObject metadataObject;
            return tdr.ApplicationMetadata.TryGetValue(ApplicationMetadataKeys.DeviceFailureAlarmFlag, out metadataObject) ? (bool)metadataObject.Value : false;
        }

        /// <summary>
        /// Stored on the record itself, separate from the flag with the same key on any
        /// NumericValue.
        /// </summary>
        public static void SetDeviceFailureAlarm(this TestDataRecord tdr, bool flag, string uiMessageKey = null, string uiMessageValue = null)
        {
            tdr.AddOrUpdateApplicationMetadata(ApplicationMetadataKeys.DeviceFailureAlarmFlag, flag);

            if (!string.IsNullOrEmpty(uiMessageKey))
            {
                tdr.AddOrUpdateVisibleMetadata(uiMessageKey, uiMessageValue);
            }
        }
    }
    
}
