/*
 * Wraps a true/false value as a metadata entry. The constructors pass the name, the boxed value
 * and the owning dictionary to MetadataObject. The typed Value property then reads and writes that
 * same base value through a cast, so the base class holds the only copy. The parameterless and
 * dictionary-only constructors let an instance be built first and filled from stored data
 * afterwards.
 */
using SC = System.ComponentModel;
using System.Runtime;
using Newtonsoft.Json;

namespace Ralrara.Data
{
    public class MetadataBool : MetadataObject
    {
        #region constructor

        /// <summary>
        /// Construct an empty MetadataBool; typically required for de-serialization.
        /// </summary>
        public MetadataBool()
        {

        }

        /// <summary>
        /// Construct a MetadataBool, typically for use during de-serialization.
        /// </summary>
        /// <param name="dictionary">MetadataDictionary that owns this instance.</param>
        public MetadataBool(Ralrara.Data.MetadataDictionary dictionary)
            : base(dictionary)
        {

        }

        /// <summary>
        /// Construct a MetadataBool.
        /// </summary>
        /// <param name="name">Name of the metadata</param>
        /// <param name="value">Value of the metadata</param>
        /// <param name="forDisplay">Create separate copy for display purposes</param>
        /// <param name="unitOfMeasure">Unit of measure</param>
        /// <param name="dictionary">Metadata dictionary</param>
        public MetadataBool(string name, bool value, MetadataDictionary dictionary, bool forDisplay = true, UnitOfMeasure unitOfMeasure = UnitOfMeasure.NA)
            : base(name, value, dictionary)
        {
            Units = unitOfMeasure;
        }

        #endregion

        #region properties

        /// <summary>
        /// Gives "True" or "False", from bool.ToString on the typed Value.
        /// </summary>
        public override string ToString()
        {
            return this.Value.ToString();
        }

        /// <summary>
        /// Hides the base Value rather than overriding it, so code holding a MetadataObject
        /// reference sees the untyped object. Both views read the same stored value.
        /// </summary>
        public new bool Value
        {
            // An unboxing cast, so it throws unless the stored value is a boxed bool.
            get { return (bool)base.Value; }
            set { base.Value = value; }
        }

        #endregion
    }
}
