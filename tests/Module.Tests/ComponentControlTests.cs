/*
 * Drives the window controls with the component types from the parts file. It fires component
 * operations, clicks buttons and menu items, and checks how trees, tabs, forms and labels react.
 * Property forms and managers are resolved through the shared ComponentService, whose document
 * path is pointed at ControlEnvSettings.xml beside the test assembly. The constructor reads three
 * private fields of that service by reflection and Dispose writes them back, so the path and
 * anything one test registers do not carry into the next. The Modal helper runs assertions inside
 * a shown dialog and rethrows any failure after the dialog ends.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Wit.Coders;
using Wit.Services;
using Wit.Window.Controls;
using Xunit;

namespace Wit.Tests
{
    public class ComponentControlTests : IDisposable
    {
        /// <summary>
        /// The order here matches the indices of saved, and Dispose restores each field by the same
        /// index.
        /// </summary>
        static readonly string[] serviceFields = { "documentPath", "componentProperties", "managerList" };
        readonly object[] saved;
        /// <summary>
        /// A single shared service instance from ServiceManager, so any change made here outlives
        /// the test unless it is restored.
        /// </summary>
        readonly ComponentService cs = ServiceManager.ComponentService;
        readonly ResourceService rs = ServiceManager.ResourceService;

        public ComponentControlTests()
        {
            // The snapshot is taken before DocumentPath is assigned, so Dispose puts back the
            // values from before this test ran.
            saved = serviceFields.Select(f => Field(f).GetValue(cs)).ToArray();
            cs.DocumentPath = Path.Combine(Path.GetDirectoryName(GetType().Assembly.Location), "ControlEnvSettings.xml");
        }

        public void Dispose()
        {
            for (int i = 0; i < serviceFields.Length; i++) Field(serviceFields[i]).SetValue(cs, saved[i]);
        }

        static FieldInfo Field(string name)
        {
            // Returns null when no such private instance field exists, and GetValue or SetValue on
            // that null then throws NullReferenceException.
            return typeof(ComponentService).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
        }

        static BaseTreeView NewTree()
        {
            var tree = new BaseTreeView();
            tree.Initialize();
            // Reading Handle forces the native window to be created even though the tree is never
            // shown.
            IntPtr handle = tree.Handle;
            return tree;
        }

        static string[] Texts(System.Collections.IEnumerable items)
        {
            // Handles tree node collections and control collections such as tab pages; any other
            // item type fails the cast.
            return items.Cast<object>().Select(i => i is TreeNode ? ((TreeNode)i).Text : ((Control)i).Text).ToArray();
        }

        // Shows the dialog, runs act once it is shown and forces Abort if act left it open.
        static DialogResult Modal(Form form, Action act)
        {
            // An assertion failing inside the Shown handler would surface in the dialog's message
            // loop, so it is stored and rethrown after ShowDialog returns.
            Exception error = null;
            form.Shown += delegate
            {
                try { act(); }
                catch (Exception ex) { error = ex; }
                // Setting DialogResult on a modal form closes it. Forcing Abort keeps ShowDialog
                // from blocking forever when act neither accepted nor cancelled.
                if (form.DialogResult == DialogResult.None) form.DialogResult = DialogResult.Abort;
            };
            DialogResult result = form.ShowDialog();
            // Capture keeps the original stack trace of the failed assertion instead of starting a
            // new one here.
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
            return result;
        }

        [Fact]
        public void ModuleCreatesItsViewWhichFillsItsParentAndMayRefuseToClose()
        {
            var module = new Wit.Modules.Module();
            module.Properties["Assembly"] = "Module.Tests.dll";
            module.Properties["ViewClass"] = typeof(TestView).FullName;
            TestView view = Assert.IsType<TestView>(module.View);
            using (var panel = new Panel())
            {
                view.SetParent(panel);
                Assert.True(view.Parent == panel && view.Dock == DockStyle.Fill);
                view.MayClose = false;
                // While the view refuses, Close returns false and the view is not disposed.
                Assert.False(module.Close() || view.IsDisposed);
                view.MayClose = true;
                Assert.True(module.Close() && view.IsDisposed);
                // After a successful close, the module hands out a new view that is not disposed.
                Assert.False(module.View.IsDisposed);
            }
        }

        [Fact]
        public void ShareContentKeepsACopyOfTheComponentsUntilCleared()
        {
            var share = new ShareContent();
            var view = new BaseView();
            List<IComponent> parts = new List<IComponent> { new TestPart("1", "A") };
            // SetContent is non-public and is called by reflection; the last argument true marks
            // the content as cut.
            typeof(ShareContent).GetMethod("SetContent", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(share, new object[] { view, parts, true });
            // Clearing the caller's list afterwards shows the share kept its own list of
            // components.
            parts.Clear();
            Assert.True(share.View == view && share.IsCut && share.Components.Single().ToString() == "A");
            share.Clear();
            Assert.True(share.View == null && !share.IsCut && !share.Components.Any());
        }

        [Fact]
        public void TreeNodesShowNameOrComponentAndPassOperationsToTheTree()
        {
            using (BaseTreeView tree = NewTree())
            {
                var part = new TestPart("1", "A");
                var root = new BaseTreeNode("根", "product.gif");
                var node = new BaseTreeNode(part);
                tree.Nodes.Add(root);
                root.Nodes.Add(node);
                // A node built from text and an image file gets that image's index. A node built
                // from a part takes its text from ToString and its image from the component image
                // index.
                Assert.Equal(new object[] { "根", rs.GetImageIndex("product.gif"), "A", rs.GetComponentImageIndex(part) },
                    new object[] { root.Text, root.ImageIndex, node.Text, node.ImageIndex });

                var seen = new List<object>();
                tree.TreeNodeOperated += (s, a) => seen.Add(s);
                node.ComponentOperated += (s, a) => seen.Add(a.ComponentOperation);
                tree.TreeNodeChanged += (s, a) => seen.Add(tree.SelectedNode);
                part.Name = "B";
                part.Fire(ComponentOperation.PropertyChanged);
                Assert.Equal("B", node.Text);
                tree.SelectedNode = node;
                // The node's own ComponentOperated is raised before the tree's TreeNodeOperated
                // for the same change. Selecting the node then adds one TreeNodeChanged entry,
                // giving three entries in that order.
                Assert.Equal(new object[] { ComponentOperation.PropertyChanged, node, node }, seen);

                tree.IsMulSelect = true;
                node.Checked = true;
                // With multi-select on, a checked node appears in CheckedNodes.
                Assert.Same(node, tree.CheckedNodes.Single());
            }
        }

        [Fact]
        public void AutoUpdateTreeFollowsSelectedInsertedRemovedClearedAndDeleted()
        {
            using (BaseTreeView tree = NewTree())
            {
                TestPart parent = new TestPart("0", "P"), a = new TestPart("1", "A"), b = new TestPart("2", "B");
                var root = new BaseTreeNode(parent);
                tree.Nodes.Add(root);
                // The parent is selected first so the test can see each inserted child take over
                // the selection.
                tree.SelectedNode = root;
                parent.Fire(ComponentOperation.InsertedChild, a);
                parent.Fire(ComponentOperation.InsertedChild, b);
                Assert.Equal(new[] { "A", "B" }, Texts(root.Nodes));
                // The last inserted child, B, ends up selected.
                Assert.Equal("B", tree.SelectedNode.Text);
                a.Fire(ComponentOperation.Selected);
                Assert.Equal("A", tree.SelectedNode.Text);
                // Removing the unselected B leaves the selection on A.
                parent.Fire(ComponentOperation.RemovedChild, b);
                Assert.Equal("A", Texts(root.Nodes).Single());
                Assert.Equal("A", tree.SelectedNode.Text);
                a.Fire(ComponentOperation.Deleted);
                // Deleting the selected A removes its node and moves the selection up to the
                // parent.
                Assert.Same(root, tree.SelectedNode);
                Assert.Empty(root.Nodes);

                parent.Fire(ComponentOperation.InsertedChild, a);
                // This node has no component. RemovedChild for a removes only a's node and leaves
                // this one, while ClearedChildren removes both kinds.
                root.Nodes.Insert(0, new BaseTreeNode("组", "")); // 没有组件的子节点
                parent.Fire(ComponentOperation.RemovedChild, a);
                Assert.Equal("组", Texts(root.Nodes).Single());
                parent.Fire(ComponentOperation.ClearedChildren);
                Assert.Same(root, tree.SelectedNode);
                Assert.Empty(root.Nodes);

                // With auto update off, component operations no longer add nodes.
                tree.IsAutoUpdate = false;
                parent.Fire(ComponentOperation.InsertedChild, a);
                Assert.Empty(root.Nodes);
            }
        }

        [Fact]
        public void OperationFromAnotherThreadChangesTheTreeOnItsOwnThread()
        {
            using (BaseTreeView tree = NewTree())
            {
                var parent = new TestPart("0", "P");
                var root = new BaseTreeNode(parent);
                tree.Nodes.Add(root);
                int treeThread = Thread.CurrentThread.ManagedThreadId, handledOn = 0;
                tree.TreeNodeOperated += (s, a) => handledOn = Thread.CurrentThread.ManagedThreadId;
                // The operation is raised on a worker thread, but the assertions below expect the
                // node to be added and the event handled on the tree's own thread.
                var worker = new Thread(() => parent.Fire(ComponentOperation.InsertedChild, new TestPart("1", "A")));
                worker.Start();
                worker.Join();
                // Pumps messages up to 200 times with 10 ms sleeps, about two seconds, so work
                // posted to this thread can run. It stops as soon as a node appears.
                for (int i = 0; i < 200 && root.Nodes.Count == 0; i++, Thread.Sleep(10)) Application.DoEvents();
                Assert.Equal(new[] { "A" }, Texts(root.Nodes));
                Assert.Equal(treeThread, handledOn);
            }
        }

        [Fact]
        public void SelectComponentFormSelectsOneOrCheckedAndClosesOnlyWithASelection()
        {
            using (var form = new SelectComponentForm<TestPart>("TestPart"))
            {
                // Each control is located by type, and Single throws if the form holds more or
                // fewer than one.
                BaseTreeView tree = form.Controls.OfType<BaseTreeView>().Single();
                CheckBox mul = form.Controls.OfType<Panel>().Single().Controls.OfType<CheckBox>().Single();
                TestPart a = new TestPart("1", "A"), b = new TestPart("2", "B");
                var root = new BaseTreeNode("根", "product.gif");
                tree.Nodes.Add(root);
                root.Nodes.Add(new BaseTreeNode(a));
                root.Nodes.Add(new BaseTreeNode(b));
                // A node whose component is not a TestPart, used to show it cannot be chosen.
                root.Nodes.Add(new BaseTreeNode(new TestCoderItem("码", "9")));

                // 点属性，返回以模态打开的属性窗口（随即关闭）
                Func<TestPartForm> property = () =>
                {
                    TestPartForm shown = null;
                    // PerformClick blocks while the property form is modal, so this timer's ticks
                    // run inside that dialog's loop. Every 50 ms it looks for the modal form and
                    // cancels it. shown stays null if the click opened nothing.
                    using (var timer = new System.Windows.Forms.Timer { Interval = 50, Enabled = true })
                    {
                        timer.Tick += delegate
                        {
                            shown = Application.OpenForms.OfType<TestPartForm>().FirstOrDefault(f => f.Modal);
                            if (shown == null) return;
                            timer.Stop();
                            shown.DialogResult = DialogResult.Cancel;
                        };
                        form.propertyButton.PerformClick();
                    }
                    return shown;
                };
                DialogResult result = Modal(form, () =>
                {
                    tree.SelectedNode = root;
                    form.okButton.PerformClick();
                    // The root has no component, so OK leaves DialogResult at None and the
                    // selector stays open; the coder item node below is refused the same way.
                    Assert.Equal(DialogResult.None, form.DialogResult);
                    tree.SelectedNode = (BaseTreeNode)root.Nodes[2]; // 别的类型
                    form.okButton.PerformClick();
                    Assert.Equal(DialogResult.None, form.DialogResult);
                    tree.SelectedNode = root;
                    // With the root selected, the property button opens no form.
                    Assert.Null(property());
                    tree.SelectedNode = (BaseTreeNode)root.Nodes[1];
                    Assert.Same(b, form.SelectedComponent);
                    Assert.Same(b, form.SelectedComponents.Single());
                    TestPartForm shownForm = property();
                    // The property form is owned by the selector, edits the selected part and
                    // loaded its name.
                    Assert.True(shownForm.Owner == form && shownForm.Component == b && shownForm.NameBox.Text == "B");

                    // Ticking the multi-select box turns on tree check boxes and clears the single
                    // selection.
                    mul.Checked = true;
                    Assert.True(tree.CheckBoxes);
                    Assert.Null(form.SelectedComponent);
                    root.Checked = root.Nodes[0].Checked = root.Nodes[1].Checked = true; // 先勾的根没有组件
                    // The root was checked too but has no component, so only a and b are returned,
                    // in tree order.
                    Assert.Equal(new[] { a, b }, form.SelectedComponents);
                    form.okButton.PerformClick();
                });
                Assert.Equal(DialogResult.OK, result);
            }
        }

        [Fact]
        public void PropertyFormFromRegistrySetsTitleAndGrantAndOkCancelSaveReloadOrClose()
        {
            // A null ID makes the form title begin with "新建" and leaves the form editable.
            var part = new TestPart(null, "A");
            using (var panel = new Panel())
            using (TestPartForm form = Assert.IsType<TestPartForm>(cs.GetPropertyForm(part)))
            {
                form.Component = part;
                Assert.Equal(new object[] { "新建 - 测试部件", "A", false }, new object[] { form.Text, form.NameBox.Text, form.ReadOnly });
                part.ID = "7";
                part.CanEdit = false;
                form.SetComponent(part);
                Assert.Equal("测试部件 - A", form.Text);
                // Leaf controls, including Inner nested in Panel, are disabled. The Panel
                // container itself stays enabled and NameBox keeps a white background.
                Assert.False(form.NameBox.Enabled || form.Button.Enabled || form.Label.Enabled || form.Inner.Enabled);
                Assert.True(form.ReadOnly && form.Panel.Enabled && form.NameBox.BackColor == Color.White);
                form.ReadOnly = false;
                Assert.True(form.NameBox.Enabled && form.Button.Enabled && form.Label.Enabled && form.Inner.Enabled);

                form.SetParent(panel);
                form.NameBox.Text = "X";
                form.OnCancel();
                Assert.Equal("A", form.NameBox.Text);
                form.SaveOk = false;
                form.NameBox.Text = "X";
                form.OnOk();
                // Loads reaches 3 from setting Component, SetComponent and Cancel. The refused OK
                // does not reload, so "X" stays in the box and the part keeps "A".
                Assert.Equal(new object[] { 3, "X", "A" }, new object[] { form.Loads, form.NameBox.Text, part.Name });
                form.SaveOk = true;
                form.OnOk();
                var manager = (TestManager<TestPart>)cs.GetManager("TestPart");
                Assert.Same(part, manager.Items.Single());
                // The successful OK saves the part into the registered manager, bumps Updates to 1
                // and reloads (Loads 4). The form is not disposed because it is embedded in the
                // panel.
                Assert.Equal(new object[] { 4, "X", 1, false }, new object[] { form.Loads, part.Name, manager.Updates, form.IsDisposed });
            }
            // A stand-alone form is shown through the non-generic Show and is disposed after
            // either OK or Cancel. Only the OK pass adds an update, giving the total of 2 checked
            // below.
            foreach (bool ok in new[] { true, false })
            {
                var alone = new TestPartForm { Component = part };
                bool loaded = false;
                alone.Load += delegate { loaded = true; };
                ((ComponentForm)alone).Show();
                if (ok) alone.OnOk();
                else alone.OnCancel();
                Assert.True(alone.IsDisposed && loaded);
            }
            Assert.Equal(2, ((TestManager<TestPart>)cs.GetManager("TestPart")).Updates);
        }

        [Fact]
        public void ControlUtilDisablesLeavesAndEnablesByControlKind()
        {
            using (var panel = new Panel())
            {
                var bar = new ToolBar();
                bar.Buttons.Add(new ToolBarButton("b"));
                var grid = new DataGrid();
                var group = new GroupBox();
                var check = new CheckBox();
                group.Controls.Add(check);
                panel.Controls.AddRange(new Control[] { bar, grid, group });
                // The tool bar stays enabled while its buttons are disabled, and the grid becomes
                // ReadOnly rather than disabled. The group box stays enabled while its check box
                // is disabled; SetControlEnable reverses each of these.
                ControlUtil.SetControlReadOnly(panel);
                Assert.True(bar.Enabled && group.Enabled && panel.Enabled && grid.ReadOnly);
                Assert.False(bar.Buttons[0].Enabled || check.Enabled);
                ControlUtil.SetControlEnable(panel);
                Assert.True(bar.Buttons[0].Enabled && check.Enabled && !grid.ReadOnly);
            }
        }

        [Fact]
        public void TabsOpenEachComponentOnceAndCloseByMenuRemoveAndDelete()
        {
            using (var tabs = new BaseTabPage())
            {
                tabs.Initialize();
                TestPart a = new TestPart("1", "A"), b = new TestPart("2", "B"), c = new TestPart("3", "C");
                tabs.Controls.Add(new Wit.Window.Controls.TabPage("概要", "default.gif"));
                // a is added twice but gets one tab, so the pages are the plain page followed by
                // A, B and C.
                foreach (TestPart part in new[] { a, b, a, c }) tabs.AddComponent(part);
                Assert.Equal(new[] { "概要", "A", "B", "C" }, Texts(tabs.TabPages));
                Assert.Equal("A", Assert.IsType<TestPartForm>(tabs.TabPages[1].Controls.Cast<Control>().Single()).NameBox.Text);
                tabs.AddComponent(a);
                // Adding an already open component selects its tab instead of opening another.
                Assert.Same(a, tabs.SelectedTabPage.Component);

                a.Name = "A2";
                a.Fire(ComponentOperation.PropertyChanged);
                Assert.Equal("A2", tabs.TabPages[1].Text);
                b.Fire(ComponentOperation.Deleted);
                tabs.RemoveComponent(c);
                // The Deleted operation closed B's tab and RemoveComponent closed C's.
                Assert.Equal(new[] { "概要", "A2" }, Texts(tabs.TabPages));

                tabs.AddComponent(b);
                tabs.TabPageContextMenu.Items[0].PerformClick();
                // With three pages open, the first menu item removes one tab.
                Assert.Equal(2, tabs.TabPages.Count);
                tabs.TabPageContextMenu.Items[1].PerformClick();
                // The second menu item removes every component tab and leaves only the plain page.
                Assert.Equal(new[] { "概要" }, Texts(tabs.TabPages));
            }
        }

        [Fact]
        public void HeadPanelListBoxAndTextBoxShowComponentsWithImages()
        {
            using (var head = new ComponentHeadPanel())
            using (var list = new DrawListBox())
            using (var text = new ComponentTextBox())
            using (var bitmap = new Bitmap(200, 20))
            {
                var part = new TestPart("1", "A");
                Label label = head.Controls.OfType<Label>().Single();
                head.Component = part;
                // The label prefixes four spaces to the class display name and component name, and
                // it also gets an image.
                Assert.Equal("    测试部件 - A", label.Text);
                Assert.NotNull(label.Image);
                part.Name = "B";
                part.Fire(ComponentOperation.PropertyChanged);
                Assert.Equal("    测试部件 - B", label.Text);
                head.ComponentClass = "TestPart";
                // With only ComponentClass set, the label shows the class display name without a
                // component name.
                Assert.Equal("    测试部件", label.Text);
                head.IsShowDownLine = false;
                int low = head.Height;
                head.IsShowDownLine = true;
                // The head panel is 26 pixels high without the down line and 32 with it.
                Assert.Equal(new[] { 26, 32 }, new[] { low, head.Height });
                text.Component = part;
                Assert.Equal("B", text.Text);

                // 不是组件的项用默认图标
                list.Items.Add(part);
                list.Items.Add("不是组件");
                // Each item is drawn onto a white bitmap, and the leftmost column with a dark
                // pixel must fall between 16 and 40. Both the part and the plain string are drawn
                // after an icon-sized offset. First throws if nothing dark was drawn.
                for (int i = 0; i < 2; i++)
                {
                    using (Graphics g = Graphics.FromImage(bitmap))
                    {
                        g.Clear(Color.White);
                        list.Draw(new DrawItemEventArgs(g, list.Font, new Rectangle(0, 0, 200, 20), i, DrawItemState.None, Color.Black, Color.White));
                    }
                    int firstInk = Enumerable.Range(0, 200).First(x => Enumerable.Range(0, 20).Any(y => bitmap.GetPixel(x, y).GetBrightness() < 0.5f));
                    Assert.InRange(firstInk, 16, 40);
                }
                // 有焦点而未选中的项文字仍用前景色
                using (Graphics g = Graphics.FromImage(bitmap))
                    list.Draw(new DrawItemEventArgs(g, list.Font, new Rectangle(0, 0, 200, 20), 0, DrawItemState.Focus, Color.Black, Color.White));
                Assert.True(Ui.HasInk(bitmap, new Rectangle(17, 2, 100, 16)));
            }
        }

        [Fact]
        public void CodeFormShowsCoderItemsAndOkWritesTheNewCode()
        {
            var child = new TestCoderItem("子项", "0101");
            TestCoderItem first = new TestCoderItem("一", "01", child), second = new TestCoderItem("二", "02");
            TestCoder coder = new TestCoder { ID = "C1" };
            coder.Items.AddRange(new[] { first, second });
            // The coder goes into the shared manager; the constructor snapshot lets Dispose undo
            // this registration.
            cs.GetManager<ICoder>().Add(coder);
            using (var form = new CodeForm())
            {
                OKCancelPanel buttons = form.Controls.OfType<OKCancelPanel>().Single();
                DialogResult result = Modal(form, () =>
                {
                    form.CodeName = "C1";
                    BaseTreeNode root = (BaseTreeNode)form.TreeView.Nodes.Cast<TreeNode>().Single();
                    // Setting CodeName fills the tree with one root whose children are the coder's
                    // top-level items, with nested items below them. The code starts empty.
                    Assert.Equal(new[] { "编码树", "一", "二", "子项", "" }, new[] { root.Text }.Concat(Texts(root.Nodes)).Concat(new[] { root.Nodes[0].Nodes[0].Text, form.Code }));
                    Assert.Same(root, form.TreeView.SelectedNode);
                    buttons.OkButton.PerformClick();
                    // With only the root selected, OK leaves the dialog open.
                    Assert.Equal(DialogResult.None, form.DialogResult);

                    form.TreeView.SelectedNode = (BaseTreeNode)root.Nodes[0];
                    // Selecting an item sets SelectedCoderItem and shows its code.
                    Assert.True(form.SelectedCoderItem == first && form.Code == "01");
                    buttons.OkButton.PerformClick();
                });
                Assert.Equal(DialogResult.OK, result);
                // After OK, Code holds the coder's new code for the selected item, "01" becoming
                // "01-新".
                Assert.Equal("01-新", form.Code);
            }
            using (var form = new CodeForm())
            {
                form.CodeName = "C1";
                // Cancel closes the code form with DialogResult.Cancel.
                Assert.Equal(DialogResult.Cancel, Modal(form, () => form.Controls.OfType<OKCancelPanel>().Single().CancelButton.PerformClick()));
            }
        }
    }
}
