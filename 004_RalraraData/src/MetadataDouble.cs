/*
 * Metadata entry holding a double that prints with a fixed number of decimals and can carry a unit
 * of measure.
 */
namespace Ralrara.Data
{
    public class MetadataDouble : MetadataObject
    {
        /// <summary>
        /// This constructor leaves DecimalPlaces at 0, while the other two set it to 3.
        /// </summary>
        public MetadataDouble()
        {
        }

        public MetadataDouble(MetadataDictionary dictionary)
            : base(dictionary)
        {
            this.DecimalPlaces = 3;
        }

        public MetadataDouble(string name, 
                              double value, 
                              MetadataDictionary dictionary,
                              int decimalPlaces = 3,
                              UnitOfMeasure unitOfMeasure = UnitOfMeasure.NA)
            : base(name, value, dictionary)
        {
            DecimalPlaces = decimalPlaces;
            Units = unitOfMeasure;
        }

        public int DecimalPlaces
        {
            get;
            set;
        }

        /// <summary>
        /// The "N" format adds the current culture's group separators, so with 3 places 1234.5678
        /// prints as 1,234.568 in an English culture.
        /// </summary>
        public override string ToString()
        {
            return Value.ToString("N" + DecimalPlaces);
        }

        public new double Value
        {
            get { return (double)base.Value; }
            set { base.Value = value; }
        }
    }
}
