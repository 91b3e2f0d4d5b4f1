/*
 * Holds what was last copied or cut: the source view, a copy of the component list and a cut flag.
 * SetContent is internal, so only code in this assembly fills it.
 */
using System.Collections.Generic;
namespace Wit.Window.Controls {
    /// <summary>
    /// 共享内容
    /// </summary>
    public class ShareContent {
        BaseView view;
        List<IComponent> components;
        bool isCut;

        public ShareContent() {
            // Starts empty, never with a null list.
            Clear();
        }

        internal void SetContent(BaseView view, IEnumerable<IComponent> components, bool isCut) {
            this.view = view;
            this.components = new List<IComponent>(components);
            this.isCut = isCut;
        }

        public IEnumerable<IComponent> Components {
            get { return components; }
        }

        public BaseView View {
            get { return view; }
        }

        public bool IsCut {
            get { return isCut; }
        }

        public void Clear() {
            view = null;
            // Clear empties the existing list in place, so an enumerable obtained earlier from
            // Components sees it emptied, whereas SetContent swaps in a new list.
            if (components == null) components = new List<IComponent>();
            else components.Clear();
            isCut = false;
        }
    }

}
