using System;
using System.Collections.Generic;

namespace SelvaBex.Am5xx
{

    public interface IAm5xxConfiguration
    {
        /// <summary>
        /// Gets the logging intervals associated with the different logging programs.
        /// </summary>
        /// <returns>
        /// A list of the logging intervals in seconds
        /// </returns>
        List<int> GetLoggingIntervals();

        /// <summary>
        /// Sets the logging intervals for all logging programs.
        /// </summary>
        /// <param name="loggingIntervalList">The logging interval list.</param>
        void SetLoggingIntervals(int[] loggingIntervalList);

        /// <summary>
        /// Gets a list of the time constants used for the measurement of all gases.
        /// </summary>
        /// <returns>
        /// A list of the time constant values
        /// </returns>
        List<int> GetTimeConstants();

        /// <summary>
        /// Sets the time constants used for the measurement of all gases.
        /// </summary>
        /// <param name="timeConstants">The time constants.</param>
        void SetTimeConstants(int[] timeConstants);

        /// <summary>
        /// Sets the units real time clock to the specified value.
        /// </summary>
        /// <param name="dateTime">The date time.</param>
        void SetRealTimeClock(DateTime dateTime);

        /// <summary>
        /// Gets a list of all the calibration names.
        /// </summary>
        /// <returns>
        /// The list of the calibration names.
        /// The calibrations are returned in the order of Unit 0 calibration, Unit 1 calibration, 
        /// </returns>
        List<string> GetCalFactorNameList();

        /// <summary>
        /// Gets a list of all the values for each calibration.
        /// </summary>
        /// <returns>
        /// The list of the calibration values.
        /// The calibrations are returned in the order of Unit 0 calibration, Unit 1 calibration,
        /// </returns>
        List<decimal> GetCalFactorValueList();

        /// <summary>
        /// Gets a list of all the secondary calibration names.
        /// </summary>
        /// <returns>
        /// The list of the calibration names.
        /// The calibrations are returned in the order of Unit 0 calibration, Unit 1 calibration, 
        /// </returns>
        List<string> GetSecondaryCalFactorNameList();

        /// <summary>
        /// Gets a list of all the secondary values for each calibration.
        /// </summary>
        /// <returns>
        /// The list of the calibration values.
        /// The calibrations are returned in the order of Unit 0 calibration, Unit 1 calibration,
        /// </returns>
        List<decimal> GetSecondaryCalFactorValueList();

        /// <summary>
        /// Gets the calibration factor selection index.
        /// </summary>
        /// <returns> 
        /// The calibration factor selection index.
        /// 0 = unit 0, 1 = unit 1, etc.
        /// </returns>
        int GetCalFactorSelectionIndex();

        /// <summary>
        /// Sets the calibration factor selection index.
        /// </summary>
        /// <param name="index">The index.</param>
        void SetCalFactorSelectionIndex(int index);

        /// <summary>
        /// sets the calibration names and their corresponding values for each calibration
        /// </summary>
        /// <param name="calFactorNames">The calibration factor names.</param>
        /// <param name="calFactorValues">The calibration factor values.</param>
        void SetCalFactors(string[] calFactorNames, decimal[] calFactorValues);


        /// <summary>
        /// Sets the calibration names and their corresponding values for each calibration
        /// </summary>
        /// <param name="secondaryCalFactorNames">The calibration factor names.</param>
        /// <param name="secondaryCalFactorValues">The calibration factor values.</param>
        void SetSecondaryCalFactors(string[] secondaryCalFactorNames, decimal[] secondaryCalFactorValues);

        /// <summary>
        /// Sets the calibration names and their corresponding values for each calibration
        /// </summary>
        /// <param name="secondaryCalFactorValues">The calibration factor values.</param>
        void SetSecondaryCalFactors(decimal[] secondaryCalFactorValues);

        /// <summary>
        /// Gets a list of logging programs.
        /// </summary>
        /// <returns></returns>
        List<LoggingProgramProperties> GetLoggingPrograms();

        /// <summary>
        /// Sets the logging programms for the device.
        /// </summary>
        /// <param name="programList">The program list.</param>
        void SetLoggingPrograms(LoggingProgramProperties[] programList);

        /// <summary>
        /// Gets a list of the alarm values associated with the different logging programs.
        /// </summary>
        /// <returns>
        /// A list of the alarm values in their respective units of measurement
        /// </returns>
        List<double> GetAlarmValues();

        /// <summary>
        /// Sets the alarm values.
        /// </summary>
        /// <param name="alarmList">The alarm list.</param>
        void SetAlarmValues(double[] alarmList);

        /// <summary>
        /// Gets a list of the alarm values associated with the different logging programs.
        /// </summary>
        /// <returns>
        /// A list of the alarm values in their respective units of measurement
        /// </returns>
        List<double> GetSecondaryAlarmValues();

        /// <summary>
        /// Sets the alarm values.
        /// </summary>
        /// <param name="alarmList">The alarm list.</param>
        void SetSecondaryAlarmValues(double[] alarmList);

        /// <summary>
        /// Gets a value indicating whether this device has alarms.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this device has alarms; otherwise, <c>false</c>.
        /// </value>
        bool HasAlarms {get;}

        /// <summary>
        /// Gets the selected alarm.
        /// </summary>
        /// <returns></returns>
        int GetAlarmSelection();

        /// <summary>
        /// Sets the selected alarm.
        /// </summary>
        /// <param name="alarmNumber">The alarms property.</param>
        void SetAlarmSelection(int alarmNumber);

        /// <summary>
        /// Gets the selected alarm.
        /// </summary>
        /// <returns></returns>
        int GetSecondaryAlarmSelection();

        /// <summary>
        /// Sets the selected alarm.
        /// </summary>
        /// <param name="alarmNumber">The alarms property.</param>
        void SetSecondaryAlarmSelection(int alarmNumber);

        /// <summary>
        /// Gets a value indicating whether this instance has stel alarms.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance has stel alarms; otherwise, <c>false</c>.
        /// </value>
        bool HasStelAlarms { get; }

        /// <summary>
        /// Gets a value indicating whether this instance has extended cal factors.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance has extended cal factors; otherwise, <c>false</c>.
        /// </value>
        bool HasExtendedCalFactors { get; }

        /// <summary>
        /// Gets or sets a value indicating whether [supports secondary cal factors].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [supports secondary cal factors]; otherwise, <c>false</c>.
        /// </value>
        bool SupportsSecondaryCalFactors { get; set; }

        /// <summary>
        /// Gets the stel alarm values.
        /// </summary>
        /// <returns></returns>
        List<double> GetStelAlarmValues();

        /// <summary>
        /// Sets the stel alarm values.
        /// </summary>
        /// <param name="alarmList">The alarm list.</param>
        void SetStelAlarmValues(double[] alarmList);

        /// <summary>
        /// Gets the stel alarm values.
        /// </summary>
        /// <returns></returns>
        List<double> GetSecondaryStelAlarmValues();

        /// <summary>
        /// Sets the stel alarm values.
        /// </summary>
        /// <param name="alarmList">The alarm list.</param>
        void SetSecondaryStelAlarmValues(double[] alarmList);

        /// <summary>
        /// Gets the stel alarm selection.
        /// </summary>
        /// <returns></returns>
        int GetStelAlarmSelection();

        /// <summary>
        /// Sets the stel alarm selection.
        /// </summary>
        /// <param name="alarmNumber">The alarm number.</param>
        void SetStelAlarmSelection(int alarmNumber);

        /// <summary>
        /// Gets the stel alarm selection.
        /// </summary>
        /// <returns></returns>
        int GetSecondaryStelAlarmSelection();

        /// <summary>
        /// Sets the stel alarm selection.
        /// </summary>
        /// <param name="alarmNumber">The alarm number.</param>
        void SetSecondaryStelAlarmSelection(int alarmNumber);

        /// <summary>
        /// Gets the STEL alarm length.
        /// </summary>
        /// <returns>
        /// The STEL alarm length.
        /// </returns>
        int GetStelAlarmLength();

        /// <summary>
        /// Sets the STEL alarm length.
        /// </summary>
        /// <param name="stelLength">Length of the stel.</param>
        void SetStelAlarmSLength(int stelLength);

        /// <summary>
        /// Gets the response mode of the 5-series unit
        /// </summary>
        /// <returns>
        /// <c>true</c> if the response mode of the unit is to be active;  <c>false</c> if it is passive
        /// </returns>
        bool GetResponseMeasurementActiveSelection();

        /// <summary>
        /// Sets whether the response measurement mode of the 5-series unit will be set to active or passive.
        /// </summary>
        /// <param name="enabled">if set to <c>true</c> the response mode of the unit will be set to active; otherwise passive.</param>
        void SetResponseMeasurementActiveSelection(bool enabled);

        /// <summary>
        /// Enables or disables whether to sound the alarm beeper for monitor mode.
        /// </summary>
        /// <param name="enabled">The alert beep.</param>
        void SetAlertBeep(bool enabled);

        /// <summary>
        /// Enables or disables whether to display the alarm screen for monitor mode.
        /// </summary>
        /// <param name="enabled">The alert screen.</param>
        void SetAlertScreen(bool enabled);

        /// <summary>
        /// Enables or disables whether to flash the alarm LED for monitor mode.
        /// </summary>
        /// <param name="enabled">The alert LED.</param>
        void SetAlertLED(bool enabled);

        /// <summary>
        /// Gets the state of the Alert Beep for monitor mode.
        /// </summary>
        /// <returns>
        /// True to sound the alarm beeper for monitor mode.
        /// </returns>
        bool GetAlertBeep();

        /// <summary>
        /// Gets the state of the Alert Screen for monitor mode.
        /// </summary>
        /// <returns>
        /// True to display the alarm screen for monitor mode.
        /// </returns>
        bool GetAlertScreen();

        /// <summary>
        /// Gets the state of the Alert LED for monitor mode.
        /// </summary>
        /// <returns>
        /// True to flash the alarm LED for monitor mode.
        /// </returns>
        bool GetAlertLED();

        /// <summary>
        /// Clears the device memory.
        /// </summary>
        void ClearMemory();

        /// <summary>
        /// Resets the units to default settings.
        /// </summary>
        void DefaultSettings();
    }

    /// <summary>
    /// Type of the error.
    /// </summary>
    public enum StatusType
    {
        /// <summary>
        /// Message
        /// </summary>
        Message,
        /// <summary>
        /// Warning
        /// </summary>
        Warning,
        /// <summary>
        /// Error
        /// </summary>
        Error,
        /// <summary>
        /// Device Error
        /// </summary>
        DeviceError
    }
}
