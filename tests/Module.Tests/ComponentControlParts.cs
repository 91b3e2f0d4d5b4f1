/*
 * Supplies the component, manager, coder, form, view and list box types that the control tests
 * build directly or resolve through the component service. The part can switch off its edit grant
 * and can raise any component operation on demand. The generic manager keeps components in an
 * in-memory list and counts Update calls. The property form copies the part's name into a text box
 * on load, counts its loads, and can be told to refuse a save. The view can refuse to close, and
 * the list box lets a test call its draw handler.
 */
using System;
using System.Collections.Generic;
using System.Data.Objects;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Forms;
using Wit.Coders;
using Wit.Window.Controls;

namespace Wit.Tests
{
    // The caller's own components, managers, forms and views, registered in ControlEnvSettings.xml.
    public class TestPart : AbstractComponent
    {
        public string Name;
        public bool CanEdit = true;
        public TestPart() { }
        public TestPart(string id, string name) { ID = id; Name = name; }
        /// <summary>
        /// Only Edit is gated by CanEdit and every other operation type is granted. Setting CanEdit
        /// to false is what makes the property form test see ReadOnly turn on.
        /// </summary>
        public override bool HasOperationGrant(OperationType operationType) { return operationType != OperationType.Edit || CanEdit; }
        public override string ToString() { return Name; }
        /// <summary>
        /// Wraps the operation and its optional argument (for example the child part for
        /// InsertedChild) and raises it through the base class. This lets tests drive trees, tabs
        /// and labels without a real store.
        /// </summary>
        public void Fire(ComponentOperation operation, object args = null) { FireOperation(new ComponentOperationArgs(operation, args)); }
    }

    public class TestManager<T> : IComponentManager<T> where T : class, IComponent
    {
        public List<T> Items = new List<T>();
        public int Updates;
        public ObjectContext DataContext { get; set; }
        public Expression OrderByExpression { get; set; }
        /// <summary>
        /// Linear search by ID that returns null when nothing matches; if IDs repeat, the first
        /// item added wins.
        /// </summary>
        public T Get(string componentID) { return Items.FirstOrDefault(c => c.ID == componentID); }
        /// <summary>
        /// The explicit non-generic interface member forwards to the typed lookup, so both views of
        /// the manager return the same item.
        /// </summary>
        IComponent IComponentManager.Get(string ID) { return Get(ID); }
        /// <summary>
        /// Adds only when the list does not already contain the component, so saving the same part
        /// twice leaves one entry. A component that is not a T fails the cast with
        /// InvalidCastException.
        /// </summary>
        public void Save(IComponent component) { if (!Items.Contains((T)component)) Items.Add((T)component); }
        /// <summary>
        /// Only counts calls; tests read Updates to tell how many successful OK paths reached the
        /// manager.
        /// </summary>
        public void Update() { Updates++; }
        public void Delete(IComponent component) { }
        public void Add(T component) { Items.Add(component); }
        public T Create() { throw new NotSupportedException(); }
        public void Add(IEnumerable<T> components) { }
        public void Remove(T component) { }
        public void Remove(IEnumerable<T> components) { }
        /// <summary>
        /// Exposes the live list as IQueryable, so queries run in memory over whatever Items holds
        /// at that moment.
        /// </summary>
        public IQueryable<T> Get() { return Items.AsQueryable(); }
        public IEnumerable<T> Get(int page, int count) { return null; }
        public int GetCount() { return 0; }
    }

    public class TestPartManager : TestManager<TestPart> { }

    public class TestCoderManager : TestManager<ICoder> { }

    public class TestCoderItem : AbstractComponent, ICoderItem
    {
        public List<ICoderItem> Items = new List<ICoderItem>();
        /// <summary>
        /// ID and Code get the same value. For example ("一", "01", child) has ID "01", Code "01"
        /// and one child item in CoderItems.
        /// </summary>
        public TestCoderItem(string name, string code, params ICoderItem[] items) { ID = Code = code; Name = name; Items.AddRange(items); }
        public string Code { get; set; }
        public string Name { get; set; }
        public IEnumerable<ICoderItem> CoderItems { get { return Items; } }
        public ICoder Coder { get; set; }
        public ICoderItem Parent { get; set; }
        public int CodeLength { get; set; }
        public CodeType CodeType { get; set; }
        public string CodeValue { get; set; }
        public string Format { get; set; }
        public string GetNewFullCodeString() { return null; }
        public void AddCoderItem(ICoderItem item) { }
        public void RemoveCoderItem(ICoderItem item) { }
        public override string ToString() { return Name; }
    }

    public class TestCoder : AbstractComponent, ICoder
    {
        public List<ICoderItem> Items = new List<ICoderItem>();
        public IEnumerable<ICoderItem> CoderItems { get { return Items; } }
        /// <summary>
        /// Appends a fixed suffix to the item's code, so "01" becomes "01-新". The code form test
        /// expects exactly that value after OK.
        /// </summary>
        public string GetNewCodeString(ICoderItem item) { return item.Code + "-新"; }
        public string Name { get; set; }
        public string Description { get; set; }
        public bool AutoUpdate { get; set; }
        public void AddCoderItem(ICoderItem item) { }
        public void RemoveCoderItem(ICoderItem item) { }
        public IEnumerable<ICoderItem> Parse(string code) { return null; }
        public string ParseName(string code) { return null; }
        public string GetNewCodeString() { return null; }
    }

    public class TestPartForm : ComponentForm<TestPart>
    {
        public TextBox NameBox = new TextBox();
        public Button Button = new Button();
        public Label Label = new Label();
        public Panel Panel = new Panel();
        public TextBox Inner = new TextBox();
        public int Loads;
        public bool SaveOk = true;

        public TestPartForm()
        {
            // Inner sits inside Panel so tests can check that read-only handling reaches nested
            // controls while the container itself stays enabled.
            Panel.Controls.Add(Inner);
            Controls.AddRange(new Control[] { NameBox, Button, Label, Panel });
        }

        /// <summary>
        /// Runs each time the base form reloads the component. Loads is the counter tests use to
        /// tell whether Cancel or OK triggered a reload.
        /// </summary>
        protected override void LoadProperties() { Loads++; NameBox.Text = Component.Name; }

        public override bool SaveProperties()
        {
            // On refusal the component's name is left untouched and false is returned; the test
            // then expects the edited text to stay in NameBox without a reload.
            if (!SaveOk) return false;
            Component.Name = NameBox.Text;
            Component.Save();
            return true;
        }
    }

    public class TestView : BaseView
    {
        public bool MayClose = true;
        /// <summary>
        /// Close succeeds only while MayClose is true, which lets the module test make Close fail
        /// and keep the view alive.
        /// </summary>
        public override bool CloseView() { return MayClose; }
    }

    public class DrawListBox : ComponentListBox
    {
        /// <summary>
        /// Exposes the protected OnDrawItem so a test can draw an item onto its own bitmap.
        /// </summary>
        public void Draw(DrawItemEventArgs e) { OnDrawItem(e); }
    }
}
