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
                string parsedInstructions = "";
                NumericValue nv = value as NumericValue;

                if ((value as NumericValue).GetStelAlarm())
                {
                    parsedInstructions += "STEL Alarm\n";
                }

                if (nv.GetThresholdAlarm())
                {
                    parsedInstructions += "Threshold Alarm\n";
                }

                if (nv.GetDeviceFailureAlarm())
                {
                    parsedInstructions += "Device Fault\n";
                }

                if (nv.GetSecondaryThresholdAlarm())
                {
                    parsedInstructions += "Response Threshold Alarm\n";
                }

                if (nv.GetSecondaryStelAlarm())
                {
                    parsedInstructions += "Response STEL Alarm\n";
                }

                //Strip trailing newline
                if (!String.IsNullOrEmpty(parsedInstructions))
                {
                    parsedInstructions = parsedInstructions.Substring(0, parsedInstructions.Length - 1);
                }

                return parsedInstructions;
            }
            catch
            {
                // Hide exceptions in case of conversion errors
            }
            return "";
        }

        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
