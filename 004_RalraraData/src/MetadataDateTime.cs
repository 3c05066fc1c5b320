/*
 * Metadata entry that holds a DateTime and renders it as date plus time, in short or long form
 * according to ShortFormat, using the current culture's patterns.
 */
using System;

namespace Ralrara.Data
{
    public class MetadataDateTime : MetadataObject
    {
        public bool ShortFormat = true;

        public MetadataDateTime()
        {
        }

        public MetadataDateTime(string name, DateTime value, MetadataDictionary dictionary, bool shortFormat = true)
            : base(name, value, dictionary)
        {
            ShortFormat = shortFormat;
        }

        /// <summary>
        /// Hides the base object Value with a typed one. The getter unboxes, so it throws if the
        /// stored object is not a DateTime.
        /// </summary>
        public new DateTime Value
        {
            get { return (DateTime)base.Value; }
            set { base.Value = value; }
        }

        public override string ToString()
        {
            DateTime dateTimeValue = Value;

            if (ShortFormat)
            {
                return string.Format("{0} {1}", dateTimeValue.ToShortDateString(), dateTimeValue.ToShortTimeString());
            }
            else
            {
                return string.Format("{0} {1}", dateTimeValue.ToLongDateString(), dateTimeValue.ToLongTimeString());
            }
        }
    }
}
