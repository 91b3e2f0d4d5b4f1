/*
 * Pairs an operation type with a grant flag; merging items of the same type ORs their flags.
 */
namespace Wit.ACLs
{
    public class PrivilegeItem
    {
        private OperationType operationType;
        private bool grantValue;

        public PrivilegeItem(OperationType operationType, bool grantValue) 
        {
            this.operationType = operationType;
            this.grantValue = grantValue;
        }

        public OperationType OperationType
        {
            get { return operationType; }
        }

        public bool GrantValue
        {
            get { return grantValue; }
            set { grantValue = value; }
        }
        

        public void PlusPrivilege(PrivilegeItem item)
        {
           
            // Items for another operation type are ignored. For a match, false merged with true
            // gives true, and true stays true whatever is merged, so merging can add a grant but
            // never remove one.
            if (this.OperationType == item.OperationType)
            {
                grantValue |= item.GrantValue;
            }
        }
    }
}
