/*
 * Base class for named metadata values. Each entry remembers the dictionary it belongs to.
 * Whenever its Value is assigned, it stores itself there under its Name, replacing any entry with
 * that name.
 */
using Newtonsoft.Json;
using System;
using System.Linq;

namespace Ralrara.Data
{
    public class MetadataObject
    {
        protected object value;
        private MetadataDictionary myDictionary;
        public UnitOfMeasure Units;

        protected MetadataObject(string name, object value, MetadataDictionary dictionary)
        {
            myDictionary = dictionary;
            // Name must be set before Value, since the Value setter uses it as the key.
            Name = name;
            Value = value;
        }

        protected MetadataObject(MetadataDictionary dictionary)
        {
            myDictionary = dictionary;
        }

        /// <summary>
        /// Creates a private dictionary so that the Value setter still has a place to register.
        /// </summary>
        public MetadataObject()
        {
            myDictionary = new MetadataDictionary();
        }

        [JsonProperty(Order = -2)]
        public string Name { get; set; }

        public object Value
        {
            get { return this.value; }
            set
            {
                this.value = value;

                if (myDictionary.Keys.Contains(this.Name))
                {
                    myDictionary[this.Name] = this;
                }
                else
                {
                    myDictionary.Add(this.Name, this);
                }
            }
        }

        public override string ToString()
        {
            return value.ToString();
        }
    }
}
