/*
 * Metadata entry that holds a List<object> and prints its items joined by commas.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Ralrara.Data
{
    public class MetadataList : MetadataObject
    {
        public MetadataList()
        {
        }

        public MetadataList(string name, List<object> value, MetadataDictionary dictionary)
            : base(name, value, dictionary)
        {
        }

        public new List<object> Value
        {
            get { return (List<object>)base.Value; }
            set { base.Value = value; }
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            foreach (object o in this.Value)
	        {
		        sb.AppendFormat("{0}, ", o.ToString());
	        }

            // Each item is followed by ", ", and trimming removes the final separator. So [1, 2]
            // prints "1, 2" and an empty list prints an empty string.
            return sb.ToString().TrimEnd(new char[] {' ', ','});
        }
    }
}
