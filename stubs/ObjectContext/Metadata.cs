// Stand-in for Entity Framework's System.Data.Objects API (System.Data.Entity as the .NET Framework
// ships it), which cannot run under Mono: the record metadata an ObjectStateEntry's CurrentValues
// gives (one field per scalar property of the entity).
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Metadata.Edm;
using System.Linq;

namespace System.Data.Common
{
    public class DataRecordInfo
    {
        internal DataRecordInfo(IEnumerable<FieldMetadata> fieldMetadata)
        {
            FieldMetadata = new ReadOnlyCollection<FieldMetadata>(fieldMetadata.ToList());
        }

        public ReadOnlyCollection<FieldMetadata> FieldMetadata { get; private set; }
    }

    public struct FieldMetadata
    {
        internal FieldMetadata(EdmMember fieldType)
        {
            FieldType = fieldType;
        }

        public EdmMember FieldType { get; }
    }
}

namespace System.Data.Metadata.Edm
{
    public class EdmMember
    {
        internal EdmMember(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}
