/*
 * Tests the designer's database work against a live server: reading tables, keys, column types and
 * routines through MsSchemaServer; building model classes and associations from them; the model's
 * rules on association keys and duplicate names; the custom-attribute and update-model forms; the
 * update scripts; and model validation before code generation. The static Server is built once by
 * CreateServer, which first recreates the test tables and sets the shared
 * VSDesignerPackage.ServiceProvider. Each model comes from NewContext with an outer store
 * transaction left open, which the test rolls back, disposes uncommitted or commits. Tests that
 * need the add-in build a VsShell over a fresh temporary folder, start it, and shut it down in a
 * finally block.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Data;
using System.Data.Common;
using System.Linq;
using LannoTo.ORDesigner;
using LannoTo.ORDesigner.Extensibility;
using LannoTo.ORDesigner.MsSqlSchema;
using LannoTo.VSDesigner.Data;
using LannoTo.VSDesigner.Data.Schema;
using Microsoft.VisualStudio.Data.Core;
using Microsoft.VisualStudio.Data.Services;
using PropertyAssignment = Microsoft.VisualStudio.Modeling.PropertyAssignment;
using Store = Microsoft.VisualStudio.Modeling.Store;
using Transaction = Microsoft.VisualStudio.Modeling.Transaction;
using Xunit;

// The designer keeps its service provider and options in static fields, which the tests set: they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    // Reading tables, keys and routines from a database through the designer's schema server (MsSchemaServer over
    // the data framework), as dragging tables onto the diagram does. The SQL Server connection is served by the
    // server that VSDATA_SQLCLIENT_FACTORY / VSDATA_SQLCLIENT_CONNECTION name (a local MariaDB by default).
    public class DdexTests
    {
        /// <summary>
        /// NewServer and the Server Explorer drop test both use this string, so the dragged
        /// database node names the same connection as the schema server.
        /// </summary>
        private const string DesignerConnectionString = "Data Source=.;Initial Catalog=Northwind;Integrated Security=True";
        /// <summary>
        /// Initialized once per run; creating it also drops and recreates the tables the tests
        /// read.
        /// </summary>
        private static readonly IDBSchemaServer Server = CreateServer();

        /// <summary>
        /// The environment variables are set first because Execute reads them, and the service
        /// provider is set before NewServer, which passes it on.
        /// </summary>
        private static IDBSchemaServer CreateServer()
        {
            // The defaults apply only when no factory is named; a factory set outside the tests
            // keeps whatever connection variable is set with it.
            if (Environment.GetEnvironmentVariable("VSDATA_SQLCLIENT_FACTORY") == null)
            {
                Environment.SetEnvironmentVariable("VSDATA_SQLCLIENT_FACTORY", "MySqlConnector.MySqlConnectorFactory, MySqlConnector");
                Environment.SetEnvironmentVariable("VSDATA_SQLCLIENT_CONNECTION", "Server=localhost;Database=designertest;User ID=designer;Password=designer");
            }
            // The view goes first, then Orders before Customers, because Orders' foreign key and
            // the view both depend on Customers; IF EXISTS lets a rerun start from any state. The
            // ON DELETE CASCADE and the procedure's IN/OUT parameters are what the key and
            // parameter tests check.
            Execute(
                "DROP VIEW IF EXISTS CustomerNames", "DROP TABLE IF EXISTS Orders", "DROP TABLE IF EXISTS Customers", "DROP PROCEDURE IF EXISTS CountOrders",
                "CREATE TABLE Customers (CustomerID INT NOT NULL AUTO_INCREMENT PRIMARY KEY, CompanyName NVARCHAR(40) NOT NULL, Balance DECIMAL(10,2) NULL)",
                "CREATE TABLE Orders (OrderID INT NOT NULL AUTO_INCREMENT PRIMARY KEY, CustomerID INT NULL, OrderDate DATETIME NULL, " +
                    "CONSTRAINT FK_Orders_Customers FOREIGN KEY (CustomerID) REFERENCES Customers (CustomerID) ON DELETE CASCADE)",
                "CREATE PROCEDURE CountOrders(IN customer INT, OUT total INT) SELECT COUNT(*) INTO total FROM Orders WHERE CustomerID = customer");
            // Only the provider manager and the connection manager are registered; these are all
            // the schema server is given here.
            var services = new ServiceContainer();
            services.AddService(typeof(IVsDataProviderManager), new DataProviderManager());
            services.AddService(typeof(IVsDataConnectionManager), new DataConnectionManager());
            Microsoft.VSDesigner.VSDesignerPackage.VSDesignerPackage.ServiceProvider = services;
            return NewServer();
        }

        // A schema server that reads the tables afresh, on the services CreateServer set up.
        private static IDBSchemaServer NewServer()
        {
            // Each call builds a new server that reads the schema again instead of using what an
            // earlier server read.
            return new MsSchemaServer(new ConfigurationContext(DesignerConnectionString, "System.Data.SqlClient", Microsoft.VSDesigner.VSDesignerPackage.VSDesignerPackage.ServiceProvider, false));
        }

        /// <summary>
        /// The statements run in order on one connection; the first one that fails throws, and the
        /// rest do not run.
        /// </summary>
        private static void Execute(params string[] sqls)
        {
            // The factory type is named by the environment variable and its static Instance field
            // is read; throwOnError makes an unknown type name fail at once.
            var factory = (DbProviderFactory)Type.GetType(Environment.GetEnvironmentVariable("VSDATA_SQLCLIENT_FACTORY"), true).GetField("Instance").GetValue(null);
            using (DbConnection connection = factory.CreateConnection())
            {
                connection.ConnectionString = Environment.GetEnvironmentVariable("VSDATA_SQLCLIENT_CONNECTION");
                connection.Open();
                foreach (string sql in sqls)
                {
                    DbCommand command = connection.CreateCommand();
                    command.CommandText = sql;
                    command.ExecuteNonQuery();
                }
            }
        }

        [Fact]
        public void TableWithPrimaryAndForeignKeyIsRead()
        {
            // Tables are keyed as database name dot table name, here "designertest.Orders".
            IDBSchemaTable orders = Server.Tables["designertest.Orders"];
            // Columns come back in their declared order.
            Assert.Equal(new[] { "OrderID", "CustomerID", "OrderDate" }, orders.Columns.Select(c => c.Name));
            IDBSchemaColumn id = orders.Columns["OrderID"];
            Assert.False(id.IsNullable);
            Assert.Equal(typeof(int), id.UrtType);
            // The AUTO_INCREMENT column is expected to read back as an identity column.
            Assert.True((bool)id.UnderlyingProperties["IsIdentity"]);
            Assert.True(orders.Columns["CustomerID"].IsNullable);

            var primaryKey = orders.Constraints.OfType<IDBSchemaPrimaryKeyConstraint>().Single();
            Assert.Equal("OrderID", primaryKey.Columns.Single().Name);
            var foreignKey = orders.Constraints.OfType<IDBSchemaForeignKeyConstraint>().Single();
            Assert.Equal("FK_Orders_Customers", foreignKey.Name);
            Assert.Equal("Customers", foreignKey.ParentTable.Name);
            Assert.Equal("CustomerID", foreignKey.ChildColumns.Single().Name);
            Assert.Equal("CustomerID", foreignKey.ParentColumns.Single().Name);
            // Delete cascades, as declared; no update rule was declared, so it reads back as None.
            Assert.Equal(Rule.Cascade, foreignKey.DeleteRule);
            Assert.Equal(Rule.None, foreignKey.UpdateRule);
        }

        [Fact]
        public void ColumnTypesAreDeclaredWithLengthPrecisionAndScale()
        {
            IDBSchemaColumns columns = Server.Tables["designertest.Customers"].Columns;
            // The column declared NVARCHAR(40) is expected as "VarChar(40)": the native type
            // follows what the server reports, with length, precision and scale appended.
            Assert.Equal("Int", columns["CustomerID"].NativeType);
            Assert.Equal("VarChar(40)", columns["CompanyName"].NativeType);
            Assert.Equal("Decimal(10,2)", columns["Balance"].NativeType);
            Assert.Equal(DbType.Decimal, columns["Balance"].DbType);
        }

        [Fact]
        public void TablesAreFoundByShortOrQualifiedNameAndMissingOnesAreNull()
        {
            // Lookup accepts the short name and ignores case, and an unknown name gives null
            // rather than throwing.
            Assert.Equal("designertest.Customers", Server.Tables["Customers"].DisplayName);
            Assert.Equal("designertest.Customers", Server.Tables["designertest.customers"].DisplayName);
            Assert.Null(Server.Tables["NoSuchTable"]);
        }

        [Fact]
        public void ProcedureParametersKeepTheirDirections()
        {
            IDBSchemaProcedure procedure = Server.Procedures["designertest.CountOrders"];
            Assert.False(procedure.IsFunction);
            // Parameters keep their declared order: customer is IN and total is OUT.
            Assert.Equal(new[] { ParameterDirection.Input, ParameterDirection.Output }, procedure.Parameters.Select(p => p.Direction).ToArray());
            Assert.Equal("customer", procedure.Parameters.First().Name);
        }

        [Fact]
        public void SafeConnectionStringLeavesOutThePassword()
        {
            // ToString must hide the password value while ToFullString keeps it, and Equivalent
            // compares the keys regardless of their order.
            var connectionString = new ConnectionString("System.Data.SqlClient", "Data Source=.;Initial Catalog=Northwind;User ID=sa;Password=secret");
            Assert.DoesNotContain("secret", connectionString.ToString());
            Assert.Contains("Password=secret", connectionString.ToFullString());
            Assert.True(connectionString.ContainsSensitiveData);
            Assert.True(connectionString.Equivalent(new ConnectionString("System.Data.SqlClient", "Password=secret;User ID=sa;Initial Catalog=Northwind;Data Source=.")));
        }

        [Fact]
        public void ModelBuilderAddsTablesWithTheirKeyAndTheirAssociation()
        {
            // Disposing the outer transaction without committing it discards the model that
            // DropCustomersAndOrders built.
            using (Transaction t = DropCustomersAndOrders().Store.TransactionManager.CurrentTransaction)
            {
                // The single association comes from the FK_Orders_Customers key, with Orders as
                // its child.
                Association association = t.Store.ElementDirectory.FindElements<Association>().Single();
                DataClass orders = association.Child;
                Assert.Equal("Orders", orders.Source);
                Assert.Equal(new[] { "OrderID", "CustomerID", "OrderDate" }, orders.MemberProperty.Select(p => p.Name));
                Assert.True(orders.MemberProperty[0].PrimaryKey);
                Assert.Equal("System.Int32", orders.MemberProperty[0].Type);
                Assert.Equal("Customers", association.Parent.Source);
                Assert.Equal("CustomerID", association.FKSource);
                Assert.Equal("CustomerID", association.FKTarget);
            }
        }

        [Fact]
        public void AnAssociationKeyThatIsNotAPropertyOfItsClassIsRolledBack()
        {
            using (Transaction t = DropCustomersAndOrders().Store.TransactionManager.CurrentTransaction)
            {
                Association association = t.Store.ElementDirectory.FindElements<Association>().Single();
                // The inner transaction's commit is expected to throw, which rolls back the edit.
                var error = Assert.ThrowsAny<Exception>(() =>
                {
                    using (Transaction edit = t.Store.TransactionManager.BeginTransaction("edit key"))
                    {
                        association.FKSource = "NoSuchKey";
                        edit.Commit();
                    }
                });
                Assert.Contains("'NoSuchKey', which is not in class '" + association.Parent.Name + "'", error.Message);
                // After the rollback the key is back to the value read from the database.
                Assert.Equal("CustomerID", association.FKSource);
            }
        }

        [Fact]
        public void TwoClassesOfOneNameAreReported()
        {
            using (Transaction t = DropCustomersAndOrders().Store.TransactionManager.CurrentTransaction)
            {
                DataClass[] classes = t.Store.ElementDirectory.FindElements<DataClass>().ToArray();
                var error = Assert.ThrowsAny<Exception>(() =>
                {
                    using (Transaction edit = t.Store.TransactionManager.BeginTransaction("rename"))
                    {
                        // Giving the second class the first one's name must be refused at commit.
                        classes[1].Name = classes[0].Name;
                        edit.Commit();
                    }
                });
                Assert.Contains("'" + classes[0].Name + "' is already in use", error.Message);
            }
        }

        [Fact]
        public void ServerExplorerDropOfATableAddsItsClass()
        {
            // Reading Server here makes CreateServer run, and set
            // VSDesignerPackage.ServiceProvider, before the shell's constructor sets it again.
            Assert.NotNull(Server.Tables["Customers"]);
            // The dragged data is a tree: root, then the database (named by its connection string
            // and provider), then the table with its owner, then only two of its three fields.
            var root = new Microsoft.VSDesigner.Data.VS.DSRefNode(DSRefType.RootCollection, null);
            var database = root.AppendChild(new Microsoft.VSDesigner.Data.VS.DSRefNode(DSRefType.DataSourceRoot | DSRefType.Database, DesignerConnectionString) { AdoNetProviderName = "System.Data.SqlClient" });
            var table = database.AppendChild(new Microsoft.VSDesigner.Data.VS.DSRefNode(DSRefType.Table, "Customers") { Owner = "designertest" });
            table.AppendChild(new Microsoft.VSDesigner.Data.VS.DSRefNode(DSRefType.Field, "CustomerID"));
            table.AppendChild(new Microsoft.VSDesigner.Data.VS.DSRefNode(DSRefType.Field, "CompanyName"));
            // The tree is wrapped under the "CF_DSREF" format, which DSRef reads from the data
            // object.
            var dataObject = new System.Windows.Forms.DataObject("CF_DSREF", root);

            // A GUID in the folder name keeps each run's folder apart.
            string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "datatests-" + Guid.NewGuid().ToString("N"));
            System.IO.Directory.CreateDirectory(folder);
            var shell = new VsHost.VsShell(folder) { Log = s => { } };
            // Start reports failure by returning false, so a failed add-in load fails the
            // assertion here.
            Assert.True(shell.Start());
            try
            {
                DataContext context = NewContext();
                using (var dsRef = new LannoTo.ORDesigner.VSDesignerWrap.DSRef(dataObject))
                {
                    Assert.True(dsRef.ContainsTypes(LannoTo.ORDesigner.VSDesignerWrap.DSRef.DatabaseObject.SchemaTypes, true));
                    dsRef.Parse(new ModelBuilder(context), null, null);
                }
                DataClass customers = context.Elements.Single();
                // Only the two dragged fields become members; Balance is left out.
                Assert.Equal(new[] { "CustomerID", "CompanyName" }, customers.MemberProperty.Select(p => p.Name));
                Assert.Equal("System.Data.SqlClient", context.DesignConnection.Provider);
                // Rolls back the outer transaction NewContext opened.
                context.Store.TransactionManager.CurrentTransaction.Rollback();
            }
            finally
            {
                shell.Shutdown();
            }
        }

        [Fact]
        public void AttributeEditorWritesTheAttributesEnteredInItsGrid()
        {
            DataContext context = NewContext();
            DataClass dataClass = new ModelBuilder(context).AddEmptyDataTable();
            // The form's code reads this static provider, so it is set before the form is built.
            Services.ServiceProvider = new ServiceContainer();
            using (var form = new LannoTo.ORDesigner.UI.CustomAttributesForm(new NamedElement[] { dataClass }, new ServiceContainer()))
            {
                form.Show();
                var grid = GetControls(form).OfType<LannoTo.ORDesigner.UI.ClrAttributeDesignerTreeControl>().Single();
                var tree = grid.MultiColumnTree;
                grid.CurrentIndex = 0;
                Assert.Equal("<Add Attribute>", tree.Root.GetText(0, 0));
                // A label that is not a valid attribute name is refused with CancelEdit, and the
                // row stays "<Add Attribute>".
                Assert.Equal(Microsoft.VisualStudio.VirtualTreeGrid.LabelEditResult.CancelEdit, tree.Root.CommitLabelEdit(0, 0, "Not a name"));
                tree.Root.CommitLabelEdit(0, 0, "Required");
                // Accepting "Required" adds the attribute and expands its row, so row 1 is the
                // attribute's parameter branch.
                Assert.True(tree.IsExpanded(0, 0));
                int branchRow, level;
                var parameters = tree.LocateRow(1, out branchRow, out level);
                Assert.Equal("<Add Parameter>", parameters.GetText(branchRow, 0));
                // The parameter's value is entered in column 0 of the branch and its name in
                // column 1; the OK button then writes them to the class.
                parameters.CommitLabelEdit(branchRow, 0, "\"Name is required\"");
                parameters.CommitLabelEdit(0, 1, "ErrorMessage");
                form.AcceptButton.PerformClick();
            }
            ClrAttribute attribute = dataClass.ClrAttributes.Single();
            Assert.Equal("Required", attribute.Name);
            Assert.Equal("\"Name is required\"", attribute.Parameters.Single().Value);
            Assert.Equal("ErrorMessage", attribute.Parameters.Single().Name);
            context.Store.TransactionManager.CurrentTransaction.Rollback();
        }

        [Fact]
        public void UpdateModelAddsANewTableAndKeepsTheKeyOfAChangedColumn()
        {
            DataContext context = NewContext();
            // The data source, its provider and the shared server must be set before AddItem can
            // read the table.
            context.AssureDataSource();
            context.DesignConnection.Provider = "System.Data.SqlClient";
            context.MyDataSource.SchemaServer = Server;
            new ModelBuilder(context).AddItem(ItemType.Table, "designertest.Orders", null);
            MemberProperty orderId = context.Elements.Single().MemberProperty[0];
            // The key column's server type is changed so the update must bring it back; the commit
            // stores the model before the form reads it.
            orderId.ServerType = "BigInt";
            context.Store.TransactionManager.CurrentTransaction.Commit();
            // The view is created only after the shared server has read the tables; the finally
            // block drops it again so the database returns to its created state.
            Execute("CREATE VIEW CustomerNames AS SELECT CustomerID, CompanyName FROM Customers");
            try
            {
                // A server of its own, as the one shared by the tests has read the tables already.
                using (var form = new LannoTo.ORDesigner.UI.UpdateModelForm(context, NewServer(), LannoTo.ORDesigner.UI.UpdateModelForm.Direction.DatabaseToModel))
                {
                    form.Show();
                    ((System.Windows.Forms.Button)form.Controls.Find("btnOK", true)[0]).PerformClick();
                }
            }
            finally
            {
                Execute("DROP VIEW CustomerNames");
            }
            // Adding Orders also brought the association to Customers, the view becomes a new
            // class, and the changed type returns to Int while the key and identity flags stay
            // set.
            Assert.Equal("Customers", context.Store.ElementDirectory.FindElements<Association>().Single().Parent.Name);
            Assert.Contains(context.Elements, c => c.Name == "CustomerNames");
            Assert.Equal("Int", orderId.ServerType);
            Assert.True(orderId.PrimaryKey);
            Assert.True(orderId.Autogenerated);
        }

        private static IEnumerable<System.Windows.Forms.Control> GetControls(System.Windows.Forms.Control parent)
        {
            // Returns each control followed by all of its descendants, depth first.
            return parent.Controls.Cast<System.Windows.Forms.Control>().SelectMany(c => new[] { c }.Concat(GetControls(c)));
        }

        [Fact]
        public void AnAssociationKeyMissingFromItsClassStopsCodeGeneration()
        {
            string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "datatests-" + Guid.NewGuid().ToString("N"));
            System.IO.Directory.CreateDirectory(folder);
            // Order has a CustomerId property, but both ends of the association name CustomerNo,
            // so the key is not a property of the class.
            System.IO.File.WriteAllText(System.IO.Path.Combine(folder, "Shop.l2s"),
@"<?xml version=""1.0"" encoding=""utf-8""?>
<Database Name=""Shop"" Class=""ShopDataContext"" xmlns=""http://schemas.microsoft.com/linqtosql/dbml/2007"">
  <Table Name=""dbo.Customers"" Member=""Customers"">
    <Type Name=""Customer"">
      <Column Name=""Id"" Type=""System.Int32"" DbType=""Int NOT NULL"" IsPrimaryKey=""true"" />
      <Association Name=""Customer_Order"" Member=""Orders"" ThisKey=""Id"" OtherKey=""CustomerNo"" Type=""Order"" />
    </Type>
  </Table>
  <Table Name=""dbo.Orders"" Member=""Orders"">
    <Type Name=""Order"">
      <Column Name=""Id"" Type=""System.Int32"" DbType=""Int NOT NULL"" IsPrimaryKey=""true"" />
      <Column Name=""CustomerId"" Type=""System.Int32"" DbType=""Int NOT NULL"" />
      <Association Name=""Customer_Order"" Member=""Customer"" ThisKey=""CustomerNo"" OtherKey=""Id"" Type=""Customer"" IsForeignKey=""true"" />
    </Type>
  </Table>
</Database>");
            var shell = new VsHost.VsShell(folder) { Log = s => { } };
            Assert.True(shell.Start());
            try
            {
                var errors = new System.Collections.Generic.List<Message>();
                using (var stream = System.IO.File.OpenRead(System.IO.Path.Combine(folder, "Shop.l2s")))
                {
                    DataContext model = ORDesignerSerializationHelper.LoadObjectModelFromStream("l2s", stream, errors);
                    // Validation returns false and collects its messages in errors.
                    Assert.False(LannoTo.ORDesigner.Common.Validation.ValidateModel(model, "Shop.l2s", errors));
                }
                Assert.Contains(errors, m => m.Severity == Severity.Error && m.Description == "Association 'Customer_Order' refers to property 'CustomerNo', which is not in class 'Order'.");
                // The code generator's own check points at the association, as the Error List does.
                Assert.Contains(errors, m => m.Description.StartsWith("DBML1010:") && m.ObjectReference is Association);
                shell.RunCustomTool(System.IO.Path.Combine(folder, "Shop.l2s"));
                // The generated file is expected to exist but to be empty, because the errors stop
                // generation.
                Assert.Equal("", System.IO.File.ReadAllText(System.IO.Path.Combine(folder, "Shop.designer.cs")));
            }
            finally
            {
                shell.Shutdown();
            }
        }

        [Fact]
        public void UpdateDatabaseFromModelCreatesAltersAndDropsTables()
        {
            string[] scripts;
            // The model lives in a transaction that is rolled back, as code generation uses it.
            DataContext dc = NewContext();
            // The using block disposes the outer transaction uncommitted once the scripts are
            // taken.
            using (Transaction t = dc.Store.TransactionManager.CurrentTransaction)
            {
                AddClass(dc, "Customer", "Customers", "CustomerID", "Name");
                AddClass(dc, "Product", "Products", "Id");
                // The model has Customers (CustomerID, Name) and Products (Id); the database has
                // Customers and Orders.
                scripts = new LannoTo.ORDesigner.UI.UpdateModelForm(dc, Server, LannoTo.ORDesigner.UI.UpdateModelForm.Direction.ModelToDatabase).GetScripts();
            }

            // Expected in this order: create the table only the model has, drop the one only the
            // database has, then alter Customers to add Name and drop CompanyName and Balance.
            Assert.Equal(3, scripts.Length);
            Assert.StartsWith("CREATE TABLE [Products](", scripts[0]);
            Assert.StartsWith("DROP TABLE Orders;", scripts[1]);
            Assert.StartsWith("ALTER TABLE [Customers]", scripts[2]);
            Assert.Contains("ADD Name Int NOT NULL;", scripts[2]);
            Assert.Matches(@"DROP COLUMN CompanyName,\s+Balance;", scripts[2]);
        }

        [Fact]
        public void UpdateDatabaseFromModelAltersEachChangedColumnInItsOwnStatement()
        {
            string[] scripts;
            DataContext dc = NewContext();
            dc.AssureDataSource();
            dc.DesignConnection.Provider = "System.Data.SqlClient";
            dc.MyDataSource.SchemaServer = Server;
            using (Transaction t = dc.Store.TransactionManager.CurrentTransaction)
            {
                // All three members are made Int, so CompanyName and Balance differ from their
                // database types while CustomerID matches.
                AddClass(dc, "Customer", "Customers", "CustomerID", "CompanyName", "Balance");
                scripts = new LannoTo.ORDesigner.UI.UpdateModelForm(dc, Server, LannoTo.ORDesigner.UI.UpdateModelForm.Direction.ModelToDatabase).GetScripts();
            }

            // Each changed column must get its own ALTER TABLE ... ALTER COLUMN statement rather
            // than one combined statement.
            string script = scripts.Single(s => s.StartsWith("ALTER TABLE [Customers]"));
            Assert.Matches(@"ALTER TABLE \[Customers\]\s+ALTER COLUMN CompanyName Int NOT NULL;", script);
            Assert.Matches(@"ALTER TABLE \[Customers\]\s+ALTER COLUMN Balance Int NOT NULL;", script);
        }

        // Elements are made with their values assigned, as the serializer makes them.
        private static DataClass AddClass(DataContext dc, string name, string source, params string[] members)
        {
            // The name and source are assigned as the element is created rather than set
            // afterwards.
            var dataClass = new DataClass(dc.Store, new PropertyAssignment(DataClass.NameDomainPropertyId, name), new PropertyAssignment(DataClass.SourceDomainPropertyId, source));
            dc.Elements.Add(dataClass);
            foreach (string member in members)
                dataClass.MemberProperty.Add(new MemberProperty(dc.Store, new PropertyAssignment(MemberProperty.NameDomainPropertyId, member), new PropertyAssignment(MemberProperty.SourceDomainPropertyId, member),
                    new PropertyAssignment(MemberProperty.TypeDomainPropertyId, "System.Int32"), new PropertyAssignment(MemberProperty.ServerTypeDomainPropertyId, "Int"),
                    new PropertyAssignment(MemberProperty.PrimaryKeyDomainPropertyId, member.EndsWith("Id") || member.EndsWith("ID"))));
            return dataClass;
        }

        // Drops the Customers and Orders tables onto a new model, as dragging them from Server Explorer does; the
        // outer transaction stays open for the caller to roll back.
        private static DataContext DropCustomersAndOrders()
        {
            DataContext context = NewContext();
            // The builder reads the tables through the shared server; both tables are added inside
            // NewContext's open transaction.
            context.MyDataSource.SchemaServer = Server;
            var builder = new ModelBuilder(context);
            builder.AddItem(ItemType.Table, "designertest.Customers", null);
            builder.AddItem(ItemType.Table, "designertest.Orders", null);
            return context;
        }

        private static DataContext NewContext()
        {
            // The designer reads its options from this static field, so it is set before any model
            // is built.
            DesignerOptions.GeneralSettingsPage = new ORDesignerOptionPage();
            Store store = new Store(new ServiceContainer(), new Type[0]);
            // Both domain models are loaded, so the store has the diagram and designer element
            // types.
            store.LoadDomainModels(typeof(Microsoft.VisualStudio.Modeling.Diagrams.CoreDesignSurfaceDomainModel), typeof(ORDesignerDomainModel));
            // This outer transaction is left open; each caller commits it, rolls it back, or
            // disposes it.
            store.TransactionManager.BeginTransaction("drop tables");
            var context = new DataContext(store);
            // Gives the model a C# code provider.
            context.codeDomProvider = new Microsoft.CSharp.CSharpCodeProvider();
            return context;
        }
    }
}
