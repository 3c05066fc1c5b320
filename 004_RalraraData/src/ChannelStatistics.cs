/*
 * Holds the summary figures of one measurement channel: minimum and maximum with the time each
 * occurred, average, a time-weighted average, and optional secondary figures. Calibration details
 * are not fields. The extension methods keep them as ApplicationMetadata entries under fixed keys,
 * and each value is wrapped through SetApplicationMetadata. Each getter supplies its own default
 * when its key is absent and unboxes the stored value. An entry written under one of these keys
 * with a different runtime type therefore makes that getter throw InvalidCastException.
 */
using System;

namespace Ralrara.Data
{
    public class ChannelStatistics
    {
        public UnitOfMeasure Unit { get; set; }
        public Ralrara.Data.TypeOfMeasure Type { get; set; }
        public string Name { get; set; }

        public double Minimum { get; set; }
        public DateTime MinimumDate { get; set; }

        public double Maximum { get; set; }
        public DateTime MaximumDate { get; set; }

        public double Average { get; set; }

        /// HSEQ Specific value that can calculated and set for you or will return null.
        public double? TWA { get; set; }

        /// <summary>
        /// Provides Metadata about the ChannelStatistics.
        /// This Metadata will *not* get saved to the Cix Data File.
        /// </summary>
        public MetadataDictionary ApplicationMetadata { get; set; }

        // Secondary Calibration Statistics
        public string SecondaryName { get; set; }
        /// <summary>
        /// Null means no secondary value. CalculateSecondaryTWA checks SecondaryAverage for this
        /// and writes -1 to SecondaryTWA instead.
        /// </summary>
        public double? SecondaryMinimum { get; set; }
        public double? SecondaryMaximum { get; set; }
        public double? SecondaryAverage { get; set; }
        public double? SecondaryTWA { get; set; }

        /// <summary>
        /// Constructor for serialization
        /// </summary>
        public ChannelStatistics()
        {
            // A call with no arguments binds to this constructor rather than the one with optional
            // parameters, because overload resolution prefers the candidate that needs no default
            // values filled in.
            Unit = UnitOfMeasure.NA;
            Name = "";
            Type = TypeOfMeasure.NA;
            Minimum = 0;
            MinimumDate = DateTime.MinValue;
            Maximum = 0;
            MaximumDate = DateTime.MinValue;
            Average = 0;
            TWA = null;
            ApplicationMetadata = new MetadataDictionary();

            SecondaryName = "";
            SecondaryMinimum = null;
            SecondaryMaximum = null;
            SecondaryAverage = null;
            SecondaryTWA = null;
        }

        /// <summary>
        /// Starts in the same state as the parameterless constructor except for Unit and Type.
        /// MinimumDate and MaximumDate stay at default(DateTime), which equals DateTime.MinValue.
        /// </summary>
        public ChannelStatistics(UnitOfMeasure unit = UnitOfMeasure.NA, TypeOfMeasure measurementType = TypeOfMeasure.NA)
        {
            Unit = unit;
            Type = measurementType;
            Name = "";
            Minimum = 0;
            Maximum = 0;
            Average = 0;
            TWA = null;

            SecondaryName = "";
            SecondaryMinimum = null;
            SecondaryMaximum = null;
            SecondaryAverage = null;
            SecondaryTWA = null;

            ApplicationMetadata = new MetadataDictionary();
        }

        /// <summary>
        /// The runtime type of value picks the wrapper that is created (string, int, double, bool,
        /// DateTime or List&lt;object&gt;), and any other type throws NotImplementedException. An
        /// existing entry with the same key is replaced.
        /// </summary>
        public void SetApplicationMetadata(string key, object value)
        {
            ApplicationMetadata.AddOrUpdateMetadataDictionary(key, value);
        }
    }

    public static class ChannelStatisticsExtentions
    {
        /// <summary>
        /// Returns 1.0 when no cal factor has been stored; AddChannel always stores one for the
        /// channels it creates.
        /// </summary>
        public static double GetCalFactor(this ChannelStatistics cs)
        {
            MetadataObject metadataObject;

            if (cs.ApplicationMetadata.TryGetValue(ApplicationMetadataKeys.CalFactorValue, out metadataObject))
            {
                return (double)metadataObject.Value;
            }

            return 1.0;
        }

        public static void SetCalFactor(this ChannelStatistics cs, double value)
        {
            cs.SetApplicationMetadata(ApplicationMetadataKeys.CalFactorValue, value);
        }

        public static string GetCalFactorName(this ChannelStatistics cs)
        {
            MetadataObject metadataObject;

            if (cs.ApplicationMetadata.TryGetValue(ApplicationMetadataKeys.CalFactorName, out metadataObject))
            {
                return (string)metadataObject.Value;
            }

            return "";
        }

        public static void SetCalFactorName(this ChannelStatistics cs, string value)
        {
            cs.SetApplicationMetadata(ApplicationMetadataKeys.CalFactorName, value);
        }

        public static string GetSecondaryCalFactorName(this ChannelStatistics cs)
        {
            MetadataObject metadataObject;

            if (cs.ApplicationMetadata.TryGetValue(ApplicationMetadataKeys.SecondaryCalFactorName, out metadataObject))
            {
                return (string)metadataObject.Value;
            }

            return "";
        }

        public static void SetSecondaryCalFactorName(this ChannelStatistics cs, string value)
        {
            cs.SetApplicationMetadata(ApplicationMetadataKeys.SecondaryCalFactorName, value);
        }

        /// <summary>
        /// An absent date returns new DateTime(), which is the same value as DateTime.MinValue.
        /// </summary>
        public static DateTime GetCalFactorDate(this ChannelStatistics cs)
        {
            MetadataObject metadataObject;

            if (cs.ApplicationMetadata.TryGetValue(ApplicationMetadataKeys.CalFactorDate, out metadataObject))
            {
                return (DateTime)metadataObject.Value;
            }

            return new DateTime();
        }

        public static void SetCalFactorDate(this ChannelStatistics cs, DateTime value)
        {
            cs.SetApplicationMetadata(ApplicationMetadataKeys.CalFactorDate, value);
        }

        /// <summary>
        /// Unlike GetCalFactor, an absent secondary factor returns -1 rather than 1.0, so check for
        /// that value before using the result as a factor.
        /// </summary>
        public static double GetSecondaryCalFactor(this ChannelStatistics cs)
        {
            MetadataObject metadataObject;

            if (cs.ApplicationMetadata.TryGetValue(ApplicationMetadataKeys.SecondaryCalFactorValue, out metadataObject))
            {
                return (double)metadataObject.Value;
            }

            return -1;
        }

        public static void SetSecondaryCalFactor(this ChannelStatistics cs, double value)
        {
            cs.SetApplicationMetadata(ApplicationMetadataKeys.SecondaryCalFactorValue, value);
        }
    }
}
