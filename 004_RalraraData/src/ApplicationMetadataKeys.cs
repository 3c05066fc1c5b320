/*
 * Central list of string keys under which records, channel statistics and numeric values keep
 * entries in their MetadataDictionary, so the extension getters and setters read and write the
 * same slots. The fields are public static but not readonly, so reassigning one at run time
 * changes the key that every later lookup through that field uses.
 */
namespace Ralrara.Data
{
    public static class ApplicationMetadataKeys
    {
        // lists the type of metadata that will be stored; should be ready via the data API, not the UI 
        public static string AssociatedTestIndexForSTELRecord = "AssociatedTestIndexForSTELRecord";
        public static string AssociatedTestGuidForSTELRecord = "AssociatedTestGuidForSTELRecord";
        public static string AssociatedStelGuidList = "AssociatedStelGuidList";
        public static string StelAlarmFlag = "StelAlarmFlag";
        public static string ThresholdAlarmFlag = "ThresholdAlarmFlag";
        public static string DeviceFailureAlarmFlag = "DeviceFailureAlarmFlag";
        public static string CalFactorValue = "CalFactorValue";
        public static string SecondaryCalFactorValue = "SecondaryCalFactorValue";
        public static string CalFactorDate = "CalFactorDate";
        public static string CalFactorName = "CalFactorName";
        public static string SecondaryCalFactorName = "SecondaryCalFactorName";
        public static string SecondaryStelAlarmFlag = "SecondaryStelAlarmFlag";
        public static string SecondaryThresholdAlarmFlag = "SecondaryThresholdAlarmFlag";
        public static string SampleTypeForSTELRecord = "SampleTypeForSTELRecord";
    }
}
