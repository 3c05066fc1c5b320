/*
 * Dictionary of named metadata entries. An entry is normally added by constructing a
 * MetadataObject subclass bound to this dictionary. That object's Value setter inserts or replaces
 * itself under its Name, and AddOrUpdateMetadataDictionary does this after picking the subclass
 * from the value's runtime type.
 */
using System;
using System.Collections.Generic;

namespace Ralrara.Data
{
    public class MetadataDictionary : Dictionary<string, MetadataObject>
    {
        /// <summary>
        /// Returns every entry copied into a new list; nothing is filtered out.
        /// </summary>
        public List<KeyValuePair<string, MetadataObject>> GetDisplayableMetadata()
        {
            List<KeyValuePair<string, MetadataObject>> ret = new List<KeyValuePair<string, MetadataObject>>();

            foreach (KeyValuePair<string, MetadataObject> kvp in this)
            {
                ret.Add(kvp);
            }

            return ret;
        }

        /// <summary>
        /// Returns null when the key is absent, instead of throwing as the indexer does.
        /// </summary>
        public MetadataObject GetMetadataObject(string key)
        {
            MetadataObject value = null;
            if (!this.TryGetValue(key, out value))
                value = null;

            return value;
        }

        public bool TryGetMetadataValue(string key, out object value)
        {
            bool success = false;
            MetadataObject mdo = null;
            if (this.TryGetValue(key, out mdo))
            {
                value = mdo.Value;
                success = true;
            }
            else
            {
                value = null;
            }

            return success;
        }

        /// <summary>
        /// Matches the exact runtime type, so a subtype of List&lt;object&gt;, or a numeric type
        /// such as float or long, ends in NotImplementedException. A null value throws at GetType.
        /// The created object is not kept here, because its constructor has already registered it
        /// under key.
        /// </summary>
        public void AddOrUpdateMetadataDictionary(string key, object value)
        {
            if (value.GetType() == typeof(string))
            {
                new MetadataString(key, value.ToString(), this);
            }
            else if (value.GetType() == typeof(int))
            {
                new MetadataInteger(key, (int)value, this);
            }
            else if (value.GetType() == typeof(double))
            {
                new MetadataDouble(key, (double)value, this);
            }
            else if (value.GetType() == typeof(bool))
            {
                new MetadataBool(key, (bool)value, this);
            }
            else if (value.GetType() == typeof(DateTime))
            {
                new MetadataDateTime(key, (DateTime)value, this);
            }
            else if (value.GetType() == typeof(List<object>))
            {
                new MetadataList(key, (List<object>)value, this);
            }
            else
            {
                throw new NotImplementedException();
            }
        }
    }
}
