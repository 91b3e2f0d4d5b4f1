/*
 * Tests the component service and the generic component managers against an Entity Framework
 * ObjectContext opened from the "TestEntities" connection name. Each test instance writes the XML
 * settings below to a fresh temp file and points the process-wide ComponentService at it, so the
 * service rereads its component definitions. Dispose restores the previous path and deletes the
 * file. The entity classes mark their keys and navigation properties with EDM attributes, and the
 * managers use these to look up, page, save, delete, mark modified and clone entities. Tests get
 * the TestEntity manager through the service, which caches it until DocumentPath is assigned
 * again.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Objects;
using System.Data.Objects.DataClasses;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Wit.Organizations;
using Wit.Services;
using Wit.Window.Controls;
using Xunit;

namespace Wit.Tests
{
    // 测试用实体和管理器，代表调用方自己的实体类
    public abstract class TestComponent : EntityObject, IComponent
    {
        /// <summary>
        /// The IComponent members are stubs: handlers are dropped, Delete and Save do nothing, and
        /// every operation is granted. Only the manager under test touches storage.
        /// </summary>
        public event ComponentOperationHandle Operation { add { } remove { } }
        public virtual string ID { get; set; }
        public void Delete() { }
        public void Save() { }
        public bool HasOperationGrant(OperationType operationType) { return true; }
        /// <summary>
        /// Orders by ID with string.Compare. The argument is cast to IComponent, so comparing with
        /// any other object throws InvalidCastException.
        /// </summary>
        public int CompareTo(object obj) { return string.Compare(ID, ((IComponent)obj).ID); }
    }

    public class TestEntity : TestComponent
    {
        private string name;
        /// <summary>
        /// Overrides the base ID only to carry the key attribute, which makes ID the key the
        /// managers look entities up by.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty = true)]
        public override string ID { get; set; }
        [EdmScalarProperty]
        public string Name
        {
            get { return name; }
            // Without the changing/changed reports around the assignment, the context's change
            // tracking would not see an edit to Name.
            set { ReportPropertyChanging("Name"); name = value; ReportPropertyChanged("Name"); }
        }
        /// <summary>
        /// A self-reference; the clone test points it at the entity itself and expects the copy to
        /// point at the copy.
        /// </summary>
        [EdmRelationshipNavigationProperty]
        public TestEntity Parent { get; set; }
        /// <summary>
        /// Initialised here so children can be added before the entity is attached to any context.
        /// </summary>
        [EdmRelationshipNavigationProperty]
        public EntityCollection<TestItem> Items { get; set; } = new EntityCollection<TestItem>();
    }

    public class TestItem : EntityObject
    {
        [EdmScalarProperty(EntityKeyProperty = true)]
        public string ID { get; set; }
        [EdmScalarProperty]
        public string Name { get; set; }
        /// <summary>
        /// The clone test checks that a copied item gets its own reference object rather than
        /// sharing this one.
        /// </summary>
        public EntityReference<TestEntity> OwnerReference { get; set; } = new EntityReference<TestEntity>();
    }

    /// <summary>
    /// The key is a decimal, so Get(string) must turn the text into a number: "12.5" finds the row
    /// and "abc" yields null rather than an exception.
    /// </summary>
    public class NumberEntity : TestComponent
    {
        [EdmScalarProperty(EntityKeyProperty = true)]
        public decimal Code { get; set; }
    }

    /// <summary>
    /// Declares no key property, so lookup by ID cannot go through an entity key. The test shows
    /// Get still finds the instance by its ID.
    /// </summary>
    public class NoKeyEntity : TestComponent { }

    /// <summary>
    /// The ID property reads and writes the inherited id field and adds only the key attribute.
    /// Note.Save and Note.Delete reach storage through the manager the settings register for Note.
    /// </summary>
    public class Note : AbstractComponent
    {
        [EdmScalarProperty(EntityKeyProperty = true)]
        public override string ID { get { return id; } set { id = value; } }
    }

    public class TestContext : ObjectContext
    {
        /// <summary>
        /// "name=" makes ObjectContext read the named connection string from the configuration
        /// file.
        /// </summary>
        public TestContext() : base("name=TestEntities") { }
    }

    public class TestEntityManager : ComponentManager<IComponent, TestEntity>
    {
        /// <summary>
        /// Each manager builds its own TestContext, so two managers never share tracked objects.
        /// The Update failure test depends on this.
        /// </summary>
        public TestEntityManager() : base(new TestContext()) { CurrentEntityName = "[TestEntities]"; }
    }

    public class NoteManager : ComponentManager<Note>
    {
        public NoteManager() : base(new TestContext()) { CurrentEntityName = "Notes"; }
        /// <summary>
        /// The Note component in the settings names no assembly or class, only this manager, and
        /// the service still returns a Note for it.
        /// </summary>
        public override Note Create() { return new Note(); }
    }

    public class DataTestManager<T> : ComponentManager<T> where T : class, IComponent
    {
        /// <summary>
        /// The entity set name is a constructor argument, so one generic manager serves both
        /// "Numbers" and "NoKeys".
        /// </summary>
        public DataTestManager(string entitySet) : base(new TestContext()) { CurrentEntityName = entitySet; }
    }

    public class TestEntityForm : ComponentForm<TestEntity> { }

    public class ComponentDataTests : IDisposable
    {
        /// <summary>
        /// Defines two components. TestEntity names its manager, a WinForms property form and a web
        /// page; Note names only a manager.
        /// </summary>
        const string Settings = @"<Settings><Compontents>
  <Component ID='TestEntity' Name='测试实体' Image='test.gif' Assembly='Module.Tests.dll' Class='Wit.Tests.TestEntity'>
    <ManagerModule Assembly='Module.Tests.dll' Class='Wit.Tests.TestEntityManager' />
    <PropertyForm Assembly='Module.Tests.dll' Class='Wit.Tests.TestEntityForm' />
    <WebPropertyForm Address='TestEntity.aspx' />
  </Component>
  <Component ID='Note' Name='便笺' Image='note.gif' Assembly='' Class=''>
    <ManagerModule Assembly='Module.Tests.dll' Class='Wit.Tests.NoteManager' />
  </Component>
</Compontents></Settings>";
        readonly ComponentService svc = ServiceManager.ComponentService;
        /// <summary>
        /// Captured when the instance is built, so Dispose can put the shared service back as it
        /// was.
        /// </summary>
        readonly string oldPath = ServiceManager.ComponentService.DocumentPath;
        readonly string path = Path.GetTempFileName();

        public ComponentDataTests()
        {
            File.WriteAllText(path, Settings);
            // Assigning DocumentPath makes the service reread the file and drop managers it has
            // cached.
            svc.DocumentPath = path;
        }

        public void Dispose()
        {
            svc.DocumentPath = oldPath;
            File.Delete(path);
        }

        TestEntityManager Manager
        {
            // The cast holds because the settings register TestEntityManager as the ManagerModule
            // of TestEntity.
            get { return (TestEntityManager)svc.GetManager<TestEntity>(); }
        }

        [Fact]
        public void ServiceReadsEnvSettingsAndCachesManagers()
        {
            Assert.IsType<TestEntity>(svc.GetComponent("TestEntity"));
            Assert.IsType<Note>(svc.GetComponent<Note>());
            Assert.Equal("测试实体", svc.GetName("TestEntity"));
            Assert.Equal("test.gif", svc.GetImage(new TestEntity()));
            Assert.Equal("TestEntity.aspx", svc.GetPropertyUrl("TestEntity"));
            using (Form form = (Form)svc.GetPropertyForm("TestEntity"))
                Assert.IsType<TestEntityForm>(form);
            IComponentManager manager = svc.GetManager("TestEntity");
            Assert.Same(manager, svc.GetManager<TestEntity>());
            // Reassigning even the same path discards the cached manager, so the next lookup
            // builds a new one.
            svc.DocumentPath = path;
            Assert.NotSame(manager, svc.GetManager("TestEntity"));
            // An unknown component ID throws KeyNotFoundException instead of returning null.
            Assert.Throws<KeyNotFoundException>(() => svc.GetComponent("Unknown"));
        }

        [Fact]
        public void ManagerSavesCountsGetsAndDeletes()
        {
            TestEntityManager manager = Manager;
            TestEntity entity = new TestEntity { Name = "a" };
            // Save on an entity with no ID assigns one. The assertion below fixes its length at 32
            // characters.
            manager.Save(entity);
            manager.Update();
            Assert.Equal(1, manager.GetCount());
            Assert.Equal(32, entity.ID.Length);
            // Get returns the same tracked instance, not a fresh copy of the row.
            Assert.Same(entity, manager.Get(entity.ID));
            Assert.Equal(new[] { entity }, manager.Get());
            manager.Delete(entity);
            manager.Update();
            // Once a row is gone, the manager's Get(id) returns null rather than throwing.
            Assert.Null(manager.Get(entity.ID));
            Assert.Equal(0, manager.GetCount());
        }

        [Fact]
        public void AbstractComponentSavesAndDeletesThroughItsManager()
        {
            Note note = new Note();
            // Save goes through the Note manager that the service creates and caches. The manager
            // fetched afterwards is that same instance and already holds the note.
            note.Save();
            IComponentManager<Note> manager = svc.GetManager<Note>();
            Assert.Same(note, manager.Get(note.ID));
            note.Delete();
            Assert.Null(manager.Get(note.ID));
        }

        [Fact]
        public void GetByStringNumericOrScannedKey()
        {
            TestEntityManager manager = Manager;
            // Add takes a list of IComponent because the manager's first type argument is
            // IComponent.
            manager.Add(new List<IComponent> { new TestEntity { ID = "s1" }, new TestEntity { ID = "s2" } });
            manager.Update();
            Assert.Equal("s2", manager.Get("s2").ID);
            Assert.Null(manager.Get("unknown"));

            DataTestManager<NumberEntity> numbers = new DataTestManager<NumberEntity>("Numbers");
            numbers.Add(new NumberEntity { Code = 12.5m });
            numbers.Update();
            Assert.Equal(12.5m, numbers.Get("12.5").Code);
            Assert.Null(numbers.Get("abc"));

            DataTestManager<NoKeyEntity> noKeys = new DataTestManager<NoKeyEntity>("NoKeys");
            NoKeyEntity scanned = new NoKeyEntity { ID = "k" };
            noKeys.Add(scanned);
            noKeys.Update();
            // The found object is the very instance that was added, located by its ID with no key
            // lookup.
            Assert.Same(scanned, noKeys.Get("k"));
        }

        [Fact]
        public void SaveKeepsGivenIdRemoveAttachesDetachedAndUpdateWrapsFailure()
        {
            TestEntityManager manager = Manager;
            TestEntity given = new TestEntity { ID = "given" };
            // An ID that is already set is kept. Save followed by Update leaves no row under it,
            // as the null from Get shows.
            manager.Save(given);
            manager.Update();
            Assert.Equal("given", given.ID);
            Assert.Null(manager.Get("given"));

            TestEntity saved = new TestEntity { ID = "r1" };
            manager.Add(saved);
            manager.Update();
            // A new detached object that only shares the key "r1" is enough: Remove attaches it
            // and the stored row is deleted.
            manager.Remove(new TestEntity { ID = "r1" });
            manager.Update();
            Assert.Null(manager.Get("r1"));

            // saved is still tracked by the first context and was never saved in this one
            TestEntityManager other = new TestEntityManager();
            other.Remove(saved);
            // Update wraps the failure in a plain Exception with a fixed message and keeps the
            // original InvalidOperationException as its inner exception.
            Exception e = Assert.Throws<Exception>(() => other.Update());
            Assert.Equal("提交数据异常:", e.Message);
            Assert.IsType<InvalidOperationException>(e.InnerException);
        }

        [Fact]
        public void PagesCountFromOneAndEndEmpty()
        {
            TestEntityManager manager = Manager;
            manager.Add(new[] { "p1", "p2", "p3" }.Select(id => new TestEntity { ID = id }).ToList());
            manager.Update();
            // Pages are numbered from 1. With size 2, page 1 is p1,p2 and page 2 is p3. Page 3
            // skips four rows and so is empty.
            Assert.Equal(new[] { "p1", "p2" }, manager.Get(1, 2).Select(c => c.ID));
            Assert.Equal(new[] { "p3" }, manager.GetQueryable(2, 2).Select(c => c.ID));
            Assert.Empty(manager.Get(3, 2));
        }

        [Fact]
        public void SetAllModifyWritesEveryFieldButTheKeyOfATrackedOrDetachedUser()
        {
            UserManager manager = new UserManager();
            User user = new User { ID = "m1", Name = "old" };
            manager.Add(user);
            manager.Update();
            user.UserName = "甲";
            // The user is tracked here, so marking every field modified makes Update write the
            // changed UserName.
            manager.SetAllModify(user);
            manager.Update();
            // A detached user with the same ID overwrites Name and UserName on Update, while ID
            // stays "m1".
            manager.SetAllModify(new User { ID = "m1", Name = "new", UserName = "甲" });
            manager.Update();
            Assert.Equal(new[] { "m1", "new", "甲" }, new[] { user.ID, manager.Get("m1").Name, manager.Get("m1").UserName });

            User copy = new User { ID = "m1", Name = "newer", EntityKey = new EntityKey("Users", "ID", "m1") };
            manager.DataContext.Attach(copy);
            // The extension also works on an object attached by hand with its EntityKey already
            // set.
            EFExtension.SetAllModified(copy, manager.DataContext);
            manager.Update();
            Assert.Equal("newer", manager.Get("m1").Name);
        }

        [Fact]
        public void CloneSkipsKeysMapsSelfReferenceAndCopiesChildren()
        {
            TestEntity root = new TestEntity { ID = "c1", Name = "root", EntityKey = new EntityKey("TestEntities", "ID", "c1") };
            root.Parent = root;
            TestItem item = new TestItem { ID = "i1", Name = "item", EntityKey = new EntityKey("TestItems", "ID", "i1") };
            root.Items.Add(item);
            TestEntity copy = Manager.Clone(root);
            // Key fields are not copied, so the copy's ID is null even though the source had "c1".
            Assert.Null(copy.ID);
            Assert.Equal("root", copy.Name);
            // The self-reference is mapped to the copy, not left pointing at root.
            Assert.Same(copy, copy.Parent);
            TestItem itemCopy = copy.Items.Cast<TestItem>().Single();
            Assert.NotSame(item, itemCopy);
            Assert.Null(itemCopy.ID);
            Assert.Equal("item", itemCopy.Name);
            Assert.NotSame(item.OwnerReference, itemCopy.OwnerReference);
            // A second clone of the same source maps its self-reference again, so no mapping
            // carries over between Clone calls.
            TestEntity again = Manager.Clone(root);
            Assert.Same(again, again.Parent);
            // the parent is the same row read as a second object
            TestEntity node = new TestEntity { EntityKey = new EntityKey("TestEntities", "ID", 7) };
            node.Parent = new TestEntity { EntityKey = new EntityKey("TestEntities", "ID", 7) };
            TestEntity nodeCopy = Manager.Clone(node);
            // The two objects differ by reference and agree only in their EntityKey, so the clone
            // recognises the row by its key.
            Assert.Same(nodeCopy, nodeCopy.Parent);

            User user = new UserManager().Clone(new User { ID = "u1", Name = "无组", EntityKey = new EntityKey("Users", "ID", "u1") });
            Assert.Equal("无组", user.Name);
            // A user with no DefaultGroup clones to one whose DefaultGroup is still null.
            Assert.Null(user.DefaultGroup);
        }
    }
}
