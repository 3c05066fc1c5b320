/*
 * Metadata entry holding a string. Its typed Value getter returns the stored object's ToString(),
 * which throws when nothing has been stored.
 */
namespace Ralrara.Data
{
    public class MetadataString : MetadataObject
    {
        public MetadataString()
        {
        }

        public MetadataString(string name, string value, MetadataDictionary dictionary)
            : base(name, value, dictionary)
        {
        }

        public new string Value
        {
            get
            {
                return base.Value.ToString();
            }
            set
            {
                base.Value = value;
            }
        }
    }
}
