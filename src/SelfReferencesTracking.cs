/*
 * Holds an entity set name, a new entity object and an original EntityKey as public fields.
 */
namespace Wit
{
    public class SelfReferencesTracking
    {
        public string EntitySetName;
        public System.Data.Objects.DataClasses.EntityObject NewEntityObject;
        public System.Data.EntityKey OriginalKeys;
    }
}
