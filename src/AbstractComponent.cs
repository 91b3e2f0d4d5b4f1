/*
 * Base for components that carry a string ID, sort among themselves and persist through a
 * component manager. Delete and Save look up the manager registered for this component's type,
 * pass the component to it, then call Update on that manager. Subclasses raise Operation through
 * FireOperation. HasOperationGrant allows every operation unless a subclass overrides it.
 */
using System;
using Wit.Services;
namespace Wit
{
	public abstract class AbstractComponent : IComponent, IComparable
	{
        public virtual event ComponentOperationHandle Operation;
        protected string id;
        
        public virtual string ID
        {
            get { return id; }
            set { id = value; }
        }
		

        public virtual bool HasOperationGrant(OperationType operationType)
        {
            return true;
        }
        /// <summary>
        /// Components of the same runtime type are ordered by ID, and other components by their
        /// ToString text. A null or non-component argument returns 1, which places this instance
        /// after it.
        /// </summary>
        public virtual int CompareTo(object obj)
        {
            if (obj != null)
            {
                if (obj is IComponent)
                {
                    IComponent component = obj as IComponent;
                    // Types are matched by full name, so a subclass and its base count as
                    // different types and fall back to the ToString comparison.
                    if (this.GetType().FullName == component.GetType().FullName)
                        return this.ID.CompareTo(component.ID);
                    else
                        return this.ToString().CompareTo(component.ToString());
                }
            }
            return 1;
        }
        public virtual void Delete()
		{
            // Deleted through the manager for this component's type, like Save.
            IComponentManager componentmanager = ServiceManager.ComponentService.GetManager(ShellHelper.GetComponentType(this));
            componentmanager.Delete(this);
            componentmanager.Update();
        }
        public virtual void Save()
        {
            IComponentManager componentmanager = ServiceManager.ComponentService.GetManager(ShellHelper.GetComponentType(this));
            componentmanager.Save(this);
            componentmanager.Update();
        }

        public virtual void FireOperation(ComponentOperationArgs args)
        {
            // The null check lets a component raise the event when nothing has subscribed.
            if (this.Operation != null)
                this.Operation(this, args);
        }
	}
}
