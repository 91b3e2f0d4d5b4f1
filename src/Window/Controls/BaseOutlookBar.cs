/*
 * Builds a Windows Forms outlook-style bar with one band per module group and one button per
 * module, taken from the shared module and resource services. Clicking a button opens its module
 * on the desktop. Dropping a component onto a button opens that module and shows the component in
 * the module's view. GetToolBar must be called after construction to fill the bar.
 */
using Wit.Modules;
using System;
using System.Drawing;
using System.Collections.Generic;

using System.ComponentModel;
using System.Windows.Forms;
using Wit.Services;
namespace Wit.Window.Controls {
    public class BaseOutlookBar : OutlookBar {

        /// <summary>
        /// Designer container, created in InitializeComponent and disposed with the bar.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        ModuleService moduleService = null;
        ResourceService resourceService = null;

        public BaseOutlookBar() {
            InitializeComponent();
        }
        public void GetToolBar() {
            // Runs the base class setup before any band is added.
            Initialize();

            moduleService = ServiceManager.ModuleService;
            resourceService = ServiceManager.ResourceService;
          
            IEnumerable<ModuleGroup> groups = moduleService.ModuleGroups;

            // Each handler delegate is created once and shared by every button, every panel and
            // the bar itself.
            EventHandler btnClick = new EventHandler(OnClickedButton);
            DragEventHandler dragDropHandler = new DragEventHandler(OnDragDrop);
            DragEventHandler dragEnterHandler = new DragEventHandler(OnDragEnter);
            DragEventHandler dragOverHandler = new DragEventHandler(OnDragOver);

            IconPanel iconPanel;
            foreach (ModuleGroup group in groups) {
                iconPanel = new IconPanel();
                base.AddBand(group.Name, iconPanel);
                foreach (Module module in group.Modules) {
                    // The event wiring below targets whatever IconButton and LabelButton return
                    // right after this AddButton call.
                    iconPanel.AddButton(module.Name, resourceService.GetImage(module.Image), module, btnClick);
                    // 每个模块按钮都接受拖放
                    iconPanel.IconButton.AllowDrop = true;
                    iconPanel.LabelButton.AllowDrop = true;
                    iconPanel.IconButton.DragDrop += dragDropHandler;
                    iconPanel.LabelButton.DragDrop += dragDropHandler;
                    iconPanel.IconButton.DragEnter += dragEnterHandler;
                    iconPanel.LabelButton.DragEnter += dragEnterHandler;
                    iconPanel.IconButton.DragOver += dragOverHandler;
                    iconPanel.LabelButton.DragOver += dragOverHandler;
                }
                iconPanel.DragDrop += dragDropHandler;
                iconPanel.DragEnter += dragEnterHandler;
                iconPanel.DragOver += dragOverHandler;
            }
            this.DragDrop += dragDropHandler;
            this.DragEnter += dragEnterHandler;
            this.DragOver += dragOverHandler;
            // Shows the first band once all bands are added.
            SelectBand(0);
        }

        /// <summary>
        /// Disposes the designer container only on explicit disposal, then lets the base class
        /// release the rest.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 点击工具按钮
        /// </summary>
        /// <param name="sender">源</param>
        /// <param name="e">事件</param>
        private void OnClickedButton(object sender, System.EventArgs e) {
            Control button = (Control)sender;
            // The clicked control's Tag must hold a Module. Any other non-null value makes the
            // cast throw InvalidCastException, and a null Tag passes null to OpenModule.
            Desktop.Instance.OpenModule((Module)button.Tag);
        }

        private void OnDragEnter(object sender, DragEventArgs e) {
            // Accepts every drag as a move whatever its data, because the data is only checked on
            // drop.
            e.Effect = DragDropEffects.Move;
        }

        private void OnDragDrop(object sender, DragEventArgs e) {
            // DoDragDrop wraps the dragged object in a DataObject; the drop is handled only when
            // that object implements IComponent, and is ignored otherwise.
            string[] formats = e.Data.GetFormats();
            IComponent component = formats.Length > 0 ? e.Data.GetData(formats[0]) as IComponent : null;
            if (component != null) {
                Control control = (Control)sender;
                // A drop on the bar or on a band's panel carries no Module in its Tag and is ignored.
                Module module = control.Tag as Module;
                if (module == null)
                    return;
                // Opens the module on the desktop first, then asks its view to show the dropped
                // component.
                Desktop.Instance.OpenModule(module);
                module.View.ShowComponent(component);
            }
        }

        private void OnDragOver(object sender, DragEventArgs e) {
        }

        private void InitializeComponent() {
            this.components = new Container();
        }
    }
}
