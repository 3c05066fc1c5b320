/*
 * Wraps a whole number and a unit of measure as a metadata entry. The constructors pass the name,
 * the boxed value and the owning dictionary to MetadataObject, and the full constructor then
 * records the unit. The typed Value property casts the base value in both directions, so the base
 * holds the only copy.
 */
using SC = System.ComponentModel;
using System.Runtime;
using Newtonsoft.Json;

namespace Ralrara.Data
{
    public class MetadataInteger : MetadataObject
    {
        #region constructor

        /// <summary>
        /// Construct an empty MetadataInteger; typically only required for de-serialization.
        /// </summary>
        public MetadataInteger()
        {

        }

        /// <summary>
        /// Construct a MetadataInteger, typically required for de-serialization.
        /// </summary>
        /// <param name="dictionary">MetadataDictionary that owns this instance</param>
        public MetadataInteger(Ralrara.Data.MetadataDictionary dictionary)
            : base(dictionary)
        {

        }

        /// <summary>
        /// Construct a MetadataInteger
        /// </summary>
        /// <param name="name">Name of the value</param>
        /// <param name="value">Value of the metadata</param>
        /// <param name="unitOfMeasure">Unit of measure</param>
        /// <param name="dictionary">Metadata dictionary</param>
        public MetadataInteger(string name, int value, MetadataDictionary dictionary, UnitOfMeasure unitOfMeasure = UnitOfMeasure.NA)
            : base(name, value, dictionary)
        {
            // Runs after the base constructor and is NA when the caller gives no unit.
            Units = unitOfMeasure;
        }

        #endregion

        #region properties

        /// <summary>
        /// Shows only the number, so 42 gives "42"; the unit is left out.
        /// </summary>
        public override string ToString()
        {
            return this.Value.ToString();
        }

        /// <summary>
        /// Hides the base Value rather than overriding it, so a MetadataObject reference still
        /// returns the boxed object.
        /// </summary>
        public new int Value
        {
            // Throws unless the stored value is a boxed int; a boxed long fails even when it is
            // small.
            get { return (int)base.Value; }
            set { base.Value = value; }
        }

        #endregion
    }
}
