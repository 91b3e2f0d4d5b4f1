/*
 * Text box that holds a component and shows its ToString when one is assigned; the assigned value
 * must not be null.
 */
using System.Windows.Forms;

namespace Wit.Window.Controls
{
    public class ComponentTextBox : TextBox
    {
        public ComponentTextBox() : base() { }
        public IComponent Component
        {
            get { return component; }
            set
            {
                component = value;
                this.Text = component.ToString();
            }
        }

        private IComponent component;
    }
}
