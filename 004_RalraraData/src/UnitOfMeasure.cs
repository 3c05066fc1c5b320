/*
 * Lists the units that values and channels are recorded in, and gives each unit its short written
 * form. The enum and the extension method go together: a unit added to the enum without a case in
 * the switch writes as empty text.
 */
namespace Ralrara.Data
{
    /// <summary>
    /// The unit a measured value or a channel is recorded in.
    /// </summary>
    public enum UnitOfMeasure
    {
        NA,
        None,
        PartsPerMillion,
        PartsPerBillion,
        MilligramsPerCubicMeter,
        MicrogramsPerCubicMeter,
        DegreesF,
        DegreesC,
        RelativeHumidity,
        BarometricPressure,
        StaticPressure,
        KiloPascals,
        CubicMetersPerSecond,
        MetersPerSecond
    }

    public static class UnitOfMeasureExtensions
    {
        /// <summary>
        /// The unit as the data files and reports write it; NA and None have no text.
        /// </summary>
        public static string ToDisplayString(this UnitOfMeasure unit)
        {
            // Any value without a case here falls to the default and yields an empty string, never
            // null. That includes NA, None and any number cast into the enum outside the listed
            // names.
            switch (unit)
            {
                case UnitOfMeasure.PartsPerMillion:
                    return "ppm";
                case UnitOfMeasure.PartsPerBillion:
                    return "ppb";
                case UnitOfMeasure.MilligramsPerCubicMeter:
                    return "mg/m^3";
                case UnitOfMeasure.MicrogramsPerCubicMeter:
                    // The micro sign is not an ASCII character, so whatever writes this text needs
                    // an encoding that can hold it.
                    return "µg/m^3";
                case UnitOfMeasure.DegreesF:
                    return "deg F";
                case UnitOfMeasure.DegreesC:
                    return "deg C";
                case UnitOfMeasure.RelativeHumidity:
                    return "%rh";
                case UnitOfMeasure.BarometricPressure:
                    return "inHg";
                case UnitOfMeasure.StaticPressure:
                    return "cmH2O";
                case UnitOfMeasure.KiloPascals:
                    return "kPa";
                case UnitOfMeasure.CubicMetersPerSecond:
                    return "m3/sec";
                case UnitOfMeasure.MetersPerSecond:
                    return "m/s";
                default:
                    return "";
            }
        }
    }
}
