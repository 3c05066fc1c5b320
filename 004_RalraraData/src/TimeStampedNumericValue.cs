using System;
using System.Collections.Generic;

namespace Ralrara.Data
{
    /// <summary>
    /// One data point of a test: its time and one value for each channel.
    /// </summary>
    public class TimeStampedNumericValue
    {
        public DateTime Timestamp { get; set; }

        public List<NumericValue> ChannelValues { get; private set; }

        public TimeStampedNumericValue()
        {
            ChannelValues = new List<NumericValue>();
        }

        /// <summary>
        /// A point holding the value of its first channel.
        /// </summary>
        public TimeStampedNumericValue(DateTime timestamp, int channel, TypeOfMeasure type, UnitOfMeasure unit, double value, string name)
            : this()
        {
            Timestamp = timestamp;
            ChannelValues.Add(new NumericValue { Type = type, Unit = unit, Value = value, Name = name });
        }
    }
}
