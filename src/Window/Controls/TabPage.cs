/*
 * A tab page that is either labelled with a given name and image, or bound to a component whose
 * text and image it shows. A bound page listens to the component's Operation event. A deletion
 * unsubscribes the page and removes it from its parent tab control; any other operation refreshes
 * the text and image.
 */
using System.Windows.Forms;
using Wit.Services;
using Wit.Window.Commands;

namespace Wit.Window.Controls
{
    /// <summary>
    /// Summary description for TabPage.
    /// </summary>
    public class TabPage : System.Windows.Forms.TabPage
    {
        private string imageName;
        private IComponent component = null;
        /// <summary>
        /// -1 means not yet resolved. Once a lookup returns another index, that index is kept and
        /// not looked up again.
        /// </summary>
        int imageIndex = -1;

        public TabPage(string name, string imageName)
        {
            this.Text = name;
            this.imageName = imageName;
            this.Initialization();
        }

        public TabPage(IComponent component)
        {
            this.component = component;
            this.component.Operation += new ComponentOperationHandle(this.OnComponentOperation);
            this.Initialization();
        }

        public virtual void Initialization()
        {
            if(component != null) Text = component.ToString();
            ImageIndex = GetImageIndex();
        }

        public IComponent Component
        {
            get { return component; }
        }

        private int GetImageIndex()
        {
            if(imageIndex == -1)
            {
				// A non-empty image name takes priority over the component's own image.
				if (this.imageName != null
				    && this.imageName != "")
					this.imageIndex =
						ServiceManager.ResourceService.GetImageIndex(imageName);
				else if(component != null )
                    imageIndex =
						ServiceManager.ResourceService.GetComponentImageIndex(component);                
            }
            return imageIndex;
        }

        protected void OnComponentOperation(
            object sender,
            ComponentOperationArgs args)
        {
            if (args.ComponentOperation == ComponentOperation.Deleted)
            {
                // A new delegate for the same method and target removes the existing subscription.
                // The cast that follows requires the parent to be a TabControl.
                component.Operation -= new ComponentOperationHandle(this.OnComponentOperation);
                ((TabControl)Parent).TabPages.Remove(this );
            }
			else
				Initialization();
        }
    }
}
