using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using LannoTo.ORDesigner;
using LannoTo.ORDesigner.UI;
using LannoTo.VSDesigner.Data.Schema;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using VsHost;
using Xunit;

namespace Tests
{
    // The rules behind the designer's dialogs: what "update database from model" runs for a model
    // and a schema, and the keys and cardinality the association editor stores.
    public class FormsTests
    {
        // A schema object answering from a table of member values (collections enumerate "Items").
        class Fake : RealProxy
        {
            readonly IDictionary<string, object> values;

            Fake(Type type, IDictionary<string, object> values) : base(type) { this.values = values; }

            public static T Of<T>(object values)
            {
                var d = values.GetType().GetProperties().ToDictionary(p => p.Name, p => p.GetValue(values, null));
                return (T)new Fake(typeof(T), d).GetTransparentProxy();
            }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                string name = call.MethodName.StartsWith("get_") ? call.MethodName.Substring(4) : call.MethodName;
                Type returnType = ((MethodInfo)call.MethodBase).ReturnType;
                object result;
                if (name == "GetEnumerator") result = ((IEnumerable)values["Items"]).GetEnumerator();
                else if (name == "Count") result = ((ICollection)values["Items"]).Count;
                else if (name == "CopyTo") { ((ICollection)values["Items"]).CopyTo((Array)call.Args[0], (int)call.Args[1]); result = null; }
                else if (name == "Equals") result = ReferenceEquals(GetTransparentProxy(), call.Args[0]);
                else if (name == "GetHashCode") result = RuntimeHelpers.GetHashCode(this);
                else if (!values.TryGetValue(name, out result))
                    result = returnType.IsValueType && returnType != typeof(void) ? Activator.CreateInstance(returnType) : null;
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }

        // The SQL generators pick the dialect by the schema server's type name.
        class MsSchemaServer : IDBSchemaServer
        {
            public IDBSchemaTables Tables { get; set; }
            public Microsoft.VisualStudio.Data.Services.IVsDataConnection Connection { get { return null; } }
            public IDBSchemaProcedures Procedures { get { return null; } }
            public void BeginCachedOperation() { }
            public void EndCachedOperation() { }
            public void Refresh() { }
        }

        static IDBSchemaTable Table(string name, params string[] columns)
        {
            var cols = columns.Select(c => Fake.Of<IDBSchemaColumn>(new { Name = c })).ToList();
            return Fake.Of<IDBSchemaTable>(new { Name = name, QuotedShortName = name, Columns = Fake.Of<IDBSchemaColumns>(new { Items = cols }), Constraints = Fake.Of<IDBSchemaConstraints>(new { Items = new List<IDBSchemaConstraint>() }) });
        }

        static Store NewStore()
        {
            return new Store((IServiceProvider)null, typeof(CoreDesignSurfaceDomainModel), typeof(ORDesignerDomainModel));
        }

        // Elements are made with their values assigned, as the serializer makes them.
        static DataClass AddClass(DataContext dc, string name, string source, params string[] members)
        {
            var dataClass = new DataClass(dc.Store, new PropertyAssignment(DataClass.NameDomainPropertyId, name), new PropertyAssignment(DataClass.SourceDomainPropertyId, source));
            dc.Elements.Add(dataClass);
            foreach (string member in members)
                dataClass.MemberProperty.Add(new MemberProperty(dc.Store, new PropertyAssignment(MemberProperty.NameDomainPropertyId, member),
                    new PropertyAssignment(MemberProperty.TypeDomainPropertyId, "System.Int32"), new PropertyAssignment(MemberProperty.ServerTypeDomainPropertyId, "Int"),
                    new PropertyAssignment(MemberProperty.PrimaryKeyDomainPropertyId, member == "Id")));
            return dataClass;
        }

        [Fact]
        public void UpdateDatabaseFromModelCreatesAltersAndDropsTables()
        {
            Store store = NewStore();
            var server = new MsSchemaServer { Tables = Fake.Of<IDBSchemaTables>(new { Items = new List<IDBSchemaTable> { Table("Customers", "Phone"), Table("Logs", "Id") } }) };
            string[] scripts;
            // The model lives in a transaction that is rolled back, as code generation uses it.
            using (Transaction t = store.TransactionManager.BeginTransaction())
            {
                var dc = new DataContext(store);
                AddClass(dc, "Customer", "Customers", "Name");
                AddClass(dc, "Order", "Orders", "Id");
                scripts = new UpdateModelForm(dc, server, UpdateModelForm.Direction.ModelToDatabase).GetScripts();
            }

            Assert.Equal(3, scripts.Length);
            Assert.StartsWith("CREATE TABLE [Orders](", scripts[0]);
            Assert.StartsWith("DROP TABLE Logs;", scripts[1]);
            Assert.Contains("ALTER TABLE [Customers]", scripts[2]);
            Assert.Contains("ADD COLUMN Name", scripts[2]);
            Assert.Contains("DROP COLUMN Phone;", scripts[2]);
        }

        [Fact]
        public void OpenedModelShowsTheDesignerInItsWindow()
        {
            string folder = Path.Combine(Path.GetTempPath(), "formstests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, "Shop.l2s");
            File.WriteAllText(path, "<Database Name='Shop' Class='ShopDataContext' xmlns='http://schemas.microsoft.com/linqtosql/dbml/2007'>"
                + "<Table Name='dbo.Customers' Member='Customers'><Type Name='Customer'><Column Name='Id' Type='System.Int32' IsPrimaryKey='true' /></Type></Table></Database>");
            VsShell shell = new VsShell(folder) { Log = s => { } };
            Assert.True(shell.Start());
            try
            {
                var view = (ORDesignerDocView)shell.OpenDocument(path).Pane;
                // A fresh trial shows the designer, not the registration form.
                DesignerContainer window = Assert.IsType<DesignerContainer>(view.Window);
                Assert.Same(view.CurrentDesigner, window.Designer);
                Assert.Same(window, view.Diagram.View);
            }
            finally
            {
                shell.Shutdown();
            }
        }
    }
}
