/*
 * Builds a multi-line alarm summary for WPF bindings by testing five alarm flags on a NumericValue
 * in a fixed order, appending one label per raised flag, then trimming the final newline; any
 * failure yields an empty string.
 */
namespace TrakPro.Converters
{
    using global::System;
    using global::System.Globalization;
    using Ralrara.Data;
    using global::System.Windows.Data;

    /// <summary>
    /// Converts the alarm flags of a <seealso cref="NumericValue"/> into display text, one alarm per line.
    /// </summary>
    public class AlarmsTextConverter : IValueConverter
    {
        object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                string alarmsText = "";
                // A value that is not a NumericValue leaves nv null, so the first flag call throws
                // and the catch returns an empty string.
                NumericValue nv = value as NumericValue;

                if (nv.GetStelAlarm())
                {
                    alarmsText += "STEL Alarm\n";
                }

                if (nv.GetThresholdAlarm())
                {
                    alarmsText += "Threshold Alarm\n";
                }

                if (nv.GetDeviceFailureAlarm())
                {
                    alarmsText += "Device Fault\n";
                }

                if (nv.GetSecondaryThresholdAlarm())
                {
                    alarmsText += "Response Threshold Alarm\n";
                }

                if (nv.GetSecondaryStelAlarm())
                {
                    alarmsText += "Response STEL Alarm\n";
                }

                //Strip trailing newline
                if (!String.IsNullOrEmpty(alarmsText))
                {
                    // Drops only the last "\n", e.g. STEL and device fault flags give "STEL
                    // Alarm\nDevice Fault".
                    alarmsText = alarmsText.Substring(0, alarmsText.Length - 1);
                }

                return alarmsText;
            }
            catch
            {
                // Hide exceptions in case of conversion errors
            }
            return "";
        }

        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Binding from target back to source is not supported; any call throws.
            throw new NotImplementedException();
        }
    }
}
