/*
 * Carries one channel reading: a value, an optional secondary value, its unit, type and name, plus
 * a metadata dictionary. The extension class keeps the alarm flags as bool entries in
 * ApplicationMetadata, under the same keys the test-record extensions use. A flag that was never
 * set reads as false. Each setter goes through SetApplicationMetadata, which wraps the bool and
 * replaces any earlier entry for that key.
 */
using System;

namespace Ralrara.Data
{
    public class NumericValue
    {
        public UnitOfMeasure Unit { get; set; }

        public Ralrara.Data.TypeOfMeasure Type { get; set; }

        public double Value { get; set; }

        //for internal secondary calFactor for STEL and TLV
        public double? SecondaryValue { get; set; }

        public string Name { get; set; }

        private bool StelAlarm
        {
            get;
            set;
        }

        private bool ThresholdAlarm
        {
            get;
            set;
        }

        private bool SecondaryStelAlarm 
        {
            get;
            set;
        }

        private bool SecondaryThresholdAlarm
        {
            get;
            set;
        }

        private bool DeviceFaultAlarm
        {
            get;
            set;
        }

        /// <summary>
        /// Provides Metadata about the NumericValue.
        /// This Metadata will *not* get saved to the Cix Data File.
        /// </summary>
        public MetadataDictionary ApplicationMetadata { get; set; }
        
        /// <summary>
        /// Only ApplicationMetadata is set up here. Name stays null, and Unit and Type hold their
        /// enums' zero value until the caller assigns them.
        /// </summary>
        public NumericValue()
        {
            ApplicationMetadata = new MetadataDictionary();
        }

        /// <summary>
        /// Delegates to AddOrUpdateMetadataDictionary, so the value's runtime type chooses the
        /// wrapper and unsupported types throw.
        /// </summary>
        public void SetApplicationMetadata(string key, object value)
        {
            ApplicationMetadata.AddOrUpdateMetadataDictionary(key, value);
        }
    }

        /// <summary>
        /// Primary and Secondary Alarm flags on a NumericValue, stored through its SetApplicationMetadata method.
        /// </summary>
        public static class NumericValueExtensions
        {
            /// <summary>
            /// The getter unboxes the stored object as bool, so an entry placed under this key with
            /// another type throws InvalidCastException instead of returning false.
            /// </summary>
            public static bool GetStelAlarm(this NumericValue nv)
            {
                MetadataObject metadataObject;
                return nv.ApplicationMetadata.TryGetValue(ApplicationMetadataKeys.StelAlarmFlag, out metadataObject) ? (bool)metadataObject.Value : false;
            }

            /// <summary>
            /// Calling it again with false replaces the entry rather than removing it, so the
            /// getter then reads the stored false.
            /// </summary>
            public static void SetStelAlarm(this NumericValue nv, bool flag)
            {
                nv.SetApplicationMetadata(ApplicationMetadataKeys.StelAlarmFlag, flag);
            }

            public static bool GetThresholdAlarm(this NumericValue nv)
            {
                MetadataObject metadataObject;
                return nv.ApplicationMetadata.TryGetValue(ApplicationMetadataKeys.ThresholdAlarmFlag, out metadataObject) ? (bool)metadataObject.Value : false;
            }

            public static void SetThresholdAlarm(this NumericValue nv, bool flag)
            {
                nv.SetApplicationMetadata(ApplicationMetadataKeys.ThresholdAlarmFlag, flag);
            }

            public static bool GetSecondaryStelAlarm(this NumericValue nv)
            {
                MetadataObject metadataObject;
                return nv.ApplicationMetadata.TryGetValue(ApplicationMetadataKeys.SecondaryStelAlarmFlag, out metadataObject) ? (bool)metadataObject.Value : false;
            }

            public static void SetSecondaryStelAlarm(this NumericValue nv, bool flag)
            {
                nv.SetApplicationMetadata(ApplicationMetadataKeys.SecondaryStelAlarmFlag, flag);
            }

            public static bool GetSecondaryThresholdAlarm(this NumericValue nv)
            {
                MetadataObject metadataObject;
                return nv.ApplicationMetadata.TryGetValue(ApplicationMetadataKeys.SecondaryThresholdAlarmFlag, out metadataObject) ? (bool)metadataObject.Value : false;
            }

            public static void SetSecondaryThresholdAlarm(this NumericValue nv, bool flag)
            {
                nv.SetApplicationMetadata(ApplicationMetadataKeys.SecondaryThresholdAlarmFlag, flag);
            }

            /// <summary>
            /// Uses DeviceFailureAlarmFlag, the key that TestDataRecordExtensions reads for a whole
            /// record, but on this value's own dictionary, so the two flags are independent.
            /// </summary>
            public static bool GetDeviceFailureAlarm(this NumericValue nv)
            {
                MetadataObject metadataObject;
                return nv.ApplicationMetadata.TryGetValue(ApplicationMetadataKeys.DeviceFailureAlarmFlag, out metadataObject) ? (bool)metadataObject.Value : false;
            }

            public static void SetDeviceFailureAlarm(this NumericValue nv, bool flag)
            {
                nv.SetApplicationMetadata(ApplicationMetadataKeys.DeviceFailureAlarmFlag, flag);
            }
        }
    
}
