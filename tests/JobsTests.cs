/*
 * Runs user-level jobs against the designer package in a started host: custom tool runs, diagram
 * and explorer commands, and the association editor dialogs. Each test writes Model (optionally
 * edited with Replace) to a fresh temporary folder under a chosen extension and starts a host
 * rooted there. It then drives the package through its command target, forms or the document's
 * store, and checks the model, the diagram or the files written. Shutdown in finally stops the
 * host even when an assertion fails.
 */
using System;
using System.ComponentModel.Design;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LannoTo.ORDesigner;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell.Interop;
using VsHost;
using Xunit;
using Constants = LannoTo.ORDesigner.Constants;

/// <summary>Jobs as a user runs them through the host: custom tool on an NHibernate model, diagram and explorer commands.</summary>
[Collection("Shell")]
public class JobsTests
{
    const string Model =
@"<?xml version=""1.0"" encoding=""utf-8""?>
<Database Name=""Shop"" Framework=""NHibernate"" Class=""ShopDataContext"" ContextNamespace=""Shop"" EntityNamespace=""Shop.Entities"" xmlns=""http://schemas.microsoft.com/linqtosql/dbml/2007"">
  <Table Name=""dbo.Customers"" Member=""Customers"">
    <Type Name=""Customer"">
      <Column Name=""Id"" Type=""System.Int32"" DbType=""Int NOT NULL"" IsPrimaryKey=""true"" />
      <Column Name=""Name"" Type=""System.String"" DbType=""NVarChar(50)"" CanBeNull=""true"" />
    </Type>
  </Table>
</Database>";

    /// <summary>
    /// The fragment ends with "&lt;/Database&gt;" so that replacing the model's closing tag with it
    /// appends the Orders table and closes the document again.
    /// </summary>
    const string Orders =
@"  <Table Name=""dbo.Orders"" Member=""Orders"">
    <Type Name=""Order"">
      <Column Name=""Id"" Type=""System.Int32"" DbType=""Int NOT NULL"" IsPrimaryKey=""true"" />
      <Column Name=""CustomerId"" Type=""System.Int32"" DbType=""Int NOT NULL"" />
    </Type>
  </Table>
</Database>";

    static string NewModel(string extension)
    {
        // A new GUID-named folder per call keeps generated files such as Shop.designer.cs or
        // Shop.designer.view apart between tests.
        string folder = Path.Combine(Path.GetTempPath(), "jobstests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        string path = Path.Combine(folder, "Shop." + extension);
        File.WriteAllText(path, Model);
        return path;
    }

    // Model with Orders and the association Customer (Id) -> Order (CustomerId) on both sides.
    static string WithOrdersAssociation(string model, string name)
    {
        // Each Replace hits exactly one spot. Only Customer's Name column ends with
        // CanBeNull="true" />, and only Order's CustomerId column ends with DbType="Int NOT NULL"
        // />, since both Id columns continue with IsPrimaryKey. So each class gets one side of the
        // association.
        return model.Replace("</Database>", Orders)
            .Replace(@"CanBeNull=""true"" />", @"CanBeNull=""true"" />
      <Association Name=""" + name + @""" Member=""Orders"" Type=""Order"" ThisKey=""Id"" OtherKey=""CustomerId"" />")
            .Replace(@"DbType=""Int NOT NULL"" />", @"DbType=""Int NOT NULL"" />
      <Association Name=""" + name + @""" Member=""Customer"" Type=""Customer"" ThisKey=""CustomerId"" OtherKey=""Id"" IsForeignKey=""true"" />");
    }

    static void Exec(IOleCommandTarget target, CommandID id)
    {
        Guid group = id.Guid;
        // Unlike the status check in the clipboard tests, this executes without asking for status,
        // and it requires S_OK (0).
        Assert.Equal(0, target.Exec(ref group, (uint)id.ID, 0, IntPtr.Zero, IntPtr.Zero));
    }

    [Fact]
    public void CustomToolOnAnNHibernateModelWritesClassesMappingsAndConfiguration()
    {
        string path = NewModel("nhib");
        VsShell shell = new VsShell(Path.GetDirectoryName(path)) { Log = s => { } };
        Assert.True(shell.Start());
        try
        {
            // The generated files land beside the model: the classes in Shop.designer.cs, one
            // .hbm.xml per class, and hibernate.cfg.xml with an SQL Server dialect.
            shell.RunCustomTool(path);
            string folder = Path.GetDirectoryName(path);
            Assert.Contains("public virtual string Name", File.ReadAllText(Path.Combine(folder, "Shop.designer.cs")));
            Assert.Contains("<class name=\"Customer\" table=\"dbo.Customers\">", File.ReadAllText(Path.Combine(folder, "Customer.hbm.xml")));
            Assert.Contains("NHibernate.Dialect.MsSql2005Dialect", File.ReadAllText(Path.Combine(folder, "hibernate.cfg.xml")));
        }
        finally
        {
            shell.Shutdown();
        }
    }

    [Fact]
    public void PropertyCommandsActOnTheSelectedClassAndProperty()
    {
        string path = NewModel("deco");
        VsShell shell = new VsShell(Path.GetDirectoryName(path)) { Log = s => { } };
        Assert.True(shell.Start());
        try
        {
            WindowFrame frame = shell.OpenDocument(path);
            ORDesignerDocView view = (ORDesignerDocView)frame.Pane;
            ORDesignerDiagram diagram = (ORDesignerDiagram)view.CurrentDiagram;
            DataClass customer = ((DataContext)view.DocData.RootElement).Elements.OfType<DataClass>().Single();
            IOleCommandTarget package = (IOleCommandTarget)shell.Packages.Single();

            view.CurrentDesigner.Selection.Set(new DiagramItem(diagram.FindShape(customer)));
            // With the class shape selected, the new property is appended after the existing ones
            // and named "Property".
            Exec(package, Constants.CommandAddProperty);
            Assert.Equal(new[] { "Id", "Name", "Property" }, customer.MemberProperty.Select(p => p.Name));

            diagram.SelectionManager.SelectMemberProperty(customer.MemberProperty[2]);
            // The new property, at index 2, is selected first, so MoveUp swaps it with Name, and
            // Delete then removes that same selection.
            Exec(package, Constants.CommandMoveUp);
            Assert.Equal(new[] { "Id", "Property", "Name" }, customer.MemberProperty.Select(p => p.Name));
            Exec(package, StandardCommands.Delete);
            Assert.Equal(new[] { "Id", "Name" }, customer.MemberProperty.Select(p => p.Name));
        }
        finally
        {
            shell.Shutdown();
        }
    }

    [Fact]
    public void ViewCodeWritesThePartialClassOfTheSelectedClassIntoTheCodeFileOnce()
    {
        string path = NewModel("l2s");
        VsShell shell = new VsShell(Path.GetDirectoryName(path)) { Log = s => { } };
        Assert.True(shell.Start());
        try
        {
            WindowFrame frame = shell.OpenDocument(path);
            ORDesignerDocView view = (ORDesignerDocView)frame.Pane;
            DataClass customer = ((DataContext)view.DocData.RootElement).Elements.OfType<DataClass>().Single();
            view.CurrentDesigner.Selection.Set(new DiagramItem(((ORDesignerDiagram)view.CurrentDiagram).FindShape(customer)));
            IOleCommandTarget package = (IOleCommandTarget)shell.Packages.Single();
            Exec(package, Constants.CommandViewCode);
            // The first ViewCode creates the code file next to the model (model path + ".cs") and
            // makes it the active document.
            Assert.Equal(path + ".cs", shell.ActiveDocument.Document);
            ((IVsWindowFrame)frame).Show();
            // The model frame is brought back to the front so the second ViewCode acts on the
            // designer again. This checks that running it twice does not add a second partial
            // class.
            Exec(package, Constants.CommandViewCode);

            string code = File.ReadAllText(path + ".cs");
            // The anchored pattern allows exactly one empty partial class in the entity namespace
            // and nothing else in the file.
            Assert.Matches(@"^namespace Shop\.Entities\s*\{\s*partial class Customer\s*\{\s*\}\s*\}\s*$", code);
            // The code file is nested once under the model's project item, not once per command.
            Assert.Single(shell.Dte.Project.ProjectItems.Item("Shop.l2s").ProjectItems.Cast<EnvDTE.ProjectItem>(), i => i.Name == "Shop.l2s.cs");
        }
        finally
        {
            shell.Shutdown();
        }
    }

    [Fact]
    public void ExplorerCreatesASubViewThatIsSavedToTheViewsFile()
    {
        string path = NewModel("l2s");
        VsShell shell = new VsShell(Path.GetDirectoryName(path)) { Log = s => { } };
        Assert.True(shell.Start());
        try
        {
            WindowFrame frame = shell.OpenDocument(path);
            IVsPackage package = shell.Packages.Single();
            Guid slot = typeof(ORDesignerExplorerToolWindow).GUID;
            // CreateTool must return S_OK for the explorer tool window's GUID before
            // FindToolWindow, called with create false, can return the window.
            Assert.Equal(0, package.CreateTool(ref slot));
            var explorer = (ORDesignerExplorerToolWindow)((Microsoft.VisualStudio.Shell.Package)package).FindToolWindow(typeof(ORDesignerExplorerToolWindow), 0, false);
            TreeView tree = explorer.TreeContainer.ObjectModelBrowser;
            // The DiagramViews node must be selected for the create-view command to apply.
            tree.SelectedNode = tree.Nodes.Cast<TreeNode>().Single(n => n.Text == "DiagramViews");

            // The command is sent through the explorer's own menu command service, which also
            // serves as its OLE command target.
            Exec((IOleCommandTarget)((System.IServiceProvider)explorer).GetService(typeof(IMenuCommandService)), Constants.ExplorerCreateView);
            // The dialog is found among the open forms by its type name, and its controls by name,
            // as a user would fill it in.
            Form form = Application.OpenForms.Cast<Form>().Single(f => f.GetType().Name == "CreateDiagramViewForm");
            form.Controls.Find("txtName", true)[0].Text = "Sales";
            ((CheckedListBox)form.Controls.Find("lstDataClasses", true)[0]).SetItemChecked(0, true);
            ((Button)form.Controls.Find("btnOK", true)[0]).PerformClick();

            ORDesignerDocView view = (ORDesignerDocView)frame.Pane;
            Assert.Equal("Sales", view.CurrentDiagram.Name);
            shell.SaveDocument(frame);
            // Views are saved apart from the model, in a file whose extension ".l2s" is replaced
            // by ".designer.view", so Shop.l2s gives Shop.designer.view.
            Assert.Contains("<View Name=\"Sales\">", File.ReadAllText(Path.ChangeExtension(path, ".designer.view")));
        }
        finally
        {
            shell.Shutdown();
        }
    }

    [Fact]
    public void AnUnreadableViewsFileIsKeptBySavingTheModelUntilASubViewIsCreated()
    {
        string path = NewModel("l2s");
        string views = Path.ChangeExtension(path, ".designer.view");
        // The views file is truncated XML with no closing tags.
        File.WriteAllText(views, "<Views><View Name=\"Sales\">");
        VsShell shell = new VsShell(Path.GetDirectoryName(path)) { Log = s => { } };
        Assert.True(shell.Start());
        try
        {
            WindowFrame frame = shell.OpenDocument(path);
            shell.SaveDocument(frame);
            // Saving the model alone must leave the unreadable file exactly as it was, byte for
            // byte.
            Assert.Equal("<Views><View Name=\"Sales\">", File.ReadAllText(views));

            IVsPackage package = shell.Packages.Single();
            Guid slot = typeof(ORDesignerExplorerToolWindow).GUID;
            Assert.Equal(0, package.CreateTool(ref slot));
            var explorer = (ORDesignerExplorerToolWindow)((Microsoft.VisualStudio.Shell.Package)package).FindToolWindow(typeof(ORDesignerExplorerToolWindow), 0, false);
            TreeView tree = explorer.TreeContainer.ObjectModelBrowser;
            tree.SelectedNode = tree.Nodes.Cast<TreeNode>().Single(n => n.Text == "DiagramViews");
            Exec((IOleCommandTarget)((System.IServiceProvider)explorer).GetService(typeof(IMenuCommandService)), Constants.ExplorerCreateView);
            Form form = Application.OpenForms.Cast<Form>().Single(f => f.GetType().Name == "CreateDiagramViewForm");
            form.Controls.Find("txtName", true)[0].Text = "Orders";
            ((CheckedListBox)form.Controls.Find("lstDataClasses", true)[0]).SetItemChecked(0, true);
            ((Button)form.Controls.Find("btnOK", true)[0]).PerformClick();
            // Once a view has been created, saving rewrites the views file with the new view.
            shell.SaveDocument(frame);
            Assert.Contains("<View Name=\"Orders\">", File.ReadAllText(views));
        }
        finally
        {
            shell.Shutdown();
        }
    }

    [Fact]
    public void CustomToolPutsTheModelsValidationErrorsInTheErrorList()
    {
        string path = NewModel("deco");
        // The Framework attribute is removed and the Name column is renamed to "Customer", which
        // clashes with its class name and should trigger DBML1008.
        File.WriteAllText(path, Model.Replace(@" Framework=""NHibernate""", "").Replace(@"Column Name=""Name""", @"Column Name=""Customer"""));
        System.Collections.Generic.List<string> errors = new System.Collections.Generic.List<string>();
        // ShowErrors collects what the host would put in the error list.
        VsShell shell = new VsShell(Path.GetDirectoryName(path)) { Log = s => { }, ShowErrors = errors.AddRange };
        Assert.True(shell.Start());
        try
        {
            shell.RunCustomTool(path);
            Assert.Contains(errors, e => e.Contains("DBML1008: The member 'Customer' has the same name as its type."));
        }
        finally
        {
            shell.Shutdown();
        }
    }

    [Fact]
    public void CustomToolAddsTheAssembliesOfTheGeneratedCodeToTheProjectsReferences()
    {
        string path = NewModel("deco");
        File.WriteAllText(path, Model.Replace(@" Framework=""NHibernate""", ""));
        VsShell shell = new VsShell(Path.GetDirectoryName(path)) { Log = s => { } };
        Assert.True(shell.Start());
        try
        {
            Assert.True(shell.RunCustomTool(path));
            // The exact order is required: the LINQ to SQL code adds System.Data.Linq and then
            // System.Configuration to the project's references.
            Assert.Equal(new[] { "System.Data.Linq", "System.Configuration" }, ((References)((LanguageProject)shell.Dte.Project.Object).References).Names);
        }
        finally
        {
            shell.Shutdown();
        }
    }

    [Fact]
    public void CustomToolNamesAStoredProceduresMethodAfterItsMethodName()
    {
        string path = NewModel("deco");
        File.WriteAllText(path, Model.Replace(@" Framework=""NHibernate""", "").Replace("</Database>", @"  <Function Name=""dbo.CountCustomers"" Method=""CountCustomers"">
    <Parameter Name=""kind"" Parameter=""kind"" Type=""System.String"" DbType=""NVarChar(10)"" />
    <Return Type=""System.Int32"" />
  </Function>
</Database>"));
        VsShell shell = new VsShell(Path.GetDirectoryName(path)) { Log = s => { } };
        Assert.True(shell.Start());
        try
        {
            Assert.True(shell.RunCustomTool(path));
            string code = File.ReadAllText(Path.Combine(Path.GetDirectoryName(path), "Shop.designer.cs"));
            // The mapping attribute carries the database name "dbo.CountCustomers", while the C#
            // method takes the Method value.
            Assert.Contains("[System.Data.Linq.Mapping.Function(Name=\"dbo.CountCustomers\")]", code);
            Assert.Contains(" CountCustomers(", code);
        }
        finally
        {
            shell.Shutdown();
        }
    }

    [Fact]
    public void CustomToolOnAClosedModelWithCardinalityWritesItsCode()
    {
        string path = NewModel("nhib");
        // The association as the designer saves it once its cardinality is set.
        File.WriteAllText(path, Model.Replace("</Database>", Orders)
            .Replace(@"CanBeNull=""true"" />", @"CanBeNull=""true"" />
      <Association Name=""Customer_Order"" Member=""Order"" Type=""Order"" ThisKey=""Id"" OtherKey=""CustomerId"" Cardinality=""OneToOne"" />")
            .Replace(@"DbType=""Int NOT NULL"" />", @"DbType=""Int NOT NULL"" />
      <Association Name=""Customer_Order"" Member=""Customer"" Type=""Customer"" ThisKey=""CustomerId"" OtherKey=""Id"" IsForeignKey=""true"" Cardinality=""OneToOne"" />"));
        VsShell shell = new VsShell(Path.GetDirectoryName(path)) { Log = s => { } };
        Assert.True(shell.Start());
        try
        {
            Assert.True(shell.RunCustomTool(path));
            string folder = Path.GetDirectoryName(path);
            // With OneToOne cardinality the mapping file uses a one-to-one element rather than a
            // collection.
            Assert.Contains("<one-to-one name=\"Order\" class=\"Order\"", File.ReadAllText(Path.Combine(folder, "Customer.hbm.xml")));
        }
        finally
        {
            shell.Shutdown();
        }
    }

    [Fact]
    public void ManyToManyAssociationWithAnEmptyLinkTableOpensWithTheClassesAfterIt()
    {
        string path = NewModel("nhib");
        // The association as the designer saves it when no link table column is chosen yet.
        File.WriteAllText(path, Model.Replace("</Database>", Orders)
            .Replace(@"CanBeNull=""true"" />", @"CanBeNull=""true"" />
      <Association Name=""FK_Order_Customer"" Member=""Orders"" Cardinality=""ManyToMany"" Type=""Customer"" OtherKey=""CustomerId"" ThisKey=""Id"" TableName=""CustomerOrders"">
        <ElementType />
      </Association>")
            .Replace(@"DbType=""Int NOT NULL"" />
    </Type>", @"DbType=""Int NOT NULL"" />
      <Association Name=""FK_Order_Customer"" Member=""Customer"" Cardinality=""ManyToMany"" Type=""Customer"" IsForeignKey=""true"" ThisKey=""CustomerId"" OtherKey=""Id"" TableName=""CustomerOrders"" />
    </Type>"));
        VsShell shell = new VsShell(Path.GetDirectoryName(path)) { Log = s => { } };
        Assert.True(shell.Start());
        try
        {
            WindowFrame frame = shell.OpenDocument(path);
            DataClass[] classes = ((DataContext)((ORDesignerDocData)frame.DocData).RootElement).Elements.OfType<DataClass>().ToArray();
            // Both classes load in file order even though the association before them has an empty
            // ElementType. The association adds no entry to Order's member properties, which stay
            // Id and CustomerId.
            Assert.Equal(new[] { "Customer", "Order" }, classes.Select(c => c.Name));
            Assert.Equal(new[] { "Id", "CustomerId" }, classes[1].MemberProperty.Select(m => m.Name));
            // The association is stored on Customer, the first class, as its only association to
            // children.
            Assert.Equal(CardinalityEnum.ManyToMany, classes[0].AssociationsToAllChildren.Single().Cardinality);
        }
        finally
        {
            shell.Shutdown();
        }
    }

    [Fact]
    public void LinqAssociationEditorKeepsTheAssociationsKeysOnOK()
    {
        string path = NewModel("l2s");
        File.WriteAllText(path, WithOrdersAssociation(Model.Replace(@" Framework=""NHibernate""", ""), "FK_Order_Customer"));
        VsShell shell = new VsShell(Path.GetDirectoryName(path)) { Log = s => { } };
        Assert.True(shell.Start());
        try
        {
            WindowFrame frame = shell.OpenDocument(path);
            Association association = ((DataContext)((ORDesignerDocData)frame.DocData).RootElement).Elements.OfType<DataClass>().First().AssociationsToAllChildren.Single();
            using (Form dialog = LannoTo.ORDesigner.UI.AssociationEditorDialog.Create(association))
            {
                dialog.Show();
                // Pending window messages are handled so the shown dialog is laid out and its grid
                // filled before it is read.
                Application.DoEvents();
                // The user's click on OK takes the focus from the grid, which ends its edit.
                ((Button)dialog.AcceptButton).Focus();
                DataGridViewRow row = ((DataGridView)dialog.Controls.Find("assocView", true)[0]).Rows[0];
                Assert.Equal(new object[] { "Id", "CustomerId" }, new[] { row.Cells[0].Value, row.Cells[1].Value });
                ((Button)dialog.AcceptButton).PerformClick();
                Assert.Equal(DialogResult.OK, dialog.DialogResult);
            }
            // After OK, the keys written back to the model are the pair shown in the grid's first
            // row.
            Assert.Equal(new[] { "Id", "CustomerId" }, new[] { association.FKSource, association.FKTarget });
        }
        finally
        {
            shell.Shutdown();
        }
    }

    [Fact]
    public void TheFrameworkFollowsTheModelInFront()
    {
        string path = NewModel("l2s");
        string nhib = Path.ChangeExtension(path, ".nhib");
        File.WriteAllText(nhib, Model);
        VsShell shell = new VsShell(Path.GetDirectoryName(path)) { Log = s => { } };
        Assert.True(shell.Start());
        try
        {
            WindowFrame frame = shell.OpenDocument(path);
            shell.OpenDocument(nhib);
            // DslUtility.Framework is shared across documents and follows the frame in front. The
            // .l2s document gives Linq2Sql when shown again, even though its text names
            // NHibernate.
            Assert.Equal(LannoTo.CodeGenerator.Framework.NHibernate, DslUtility.Framework);
            ((IVsWindowFrame)frame).Show();
            Assert.Equal(LannoTo.CodeGenerator.Framework.Linq2Sql, DslUtility.Framework);
        }
        finally
        {
            shell.Shutdown();
        }
    }

    [Fact]
    public void SavedNHibernateModelNamesItsFrameworkNHibernate()
    {
        string path = NewModel("nhib");
        VsShell shell = new VsShell(Path.GetDirectoryName(path)) { Log = s => { } };
        Assert.True(shell.Start());
        try
        {
            shell.SaveDocument(shell.OpenDocument(path));
            // Opening and saving an unchanged .nhib document writes the Framework attribute with
            // the value NHibernate.
            Assert.Contains(@" Framework=""NHibernate"" ", File.ReadAllText(path));
        }
        finally
        {
            shell.Shutdown();
        }
    }

    [Fact]
    public void NHibernateAssociationEditorAddsTheAssociationOnTheChosenKey()
    {
        string path = NewModel("nhib");
        File.WriteAllText(path, Model.Replace("</Database>", Orders));
        VsShell shell = new VsShell(Path.GetDirectoryName(path)) { Log = s => { } };
        Assert.True(shell.Start());
        try
        {
            WindowFrame frame = shell.OpenDocument(path);
            DataClass[] classes = ((DataContext)((ORDesignerDocData)frame.DocData).RootElement).Elements.OfType<DataClass>().ToArray();
            using (Form dialog = LannoTo.ORDesigner.UI.AssociationEditorDialog.Create(classes[0], classes[1]))
            {
                dialog.Show();
                // The key is chosen in the cell's combo box, as the user does, which enables OK.
                Assert.False(((Button)dialog.AcceptButton).Enabled);
                DataGridView grid = (DataGridView)dialog.Controls.Find("assocView", true)[0];
                // Making the cell current and starting an edit creates the combo box editing
                // control. EndEdit commits the chosen item before OK is clicked.
                grid.CurrentCell = grid.Rows[0].Cells[0];
                grid.BeginEdit(false);
                ((ComboBox)grid.EditingControl).SelectedItem = "CustomerId";
                grid.EndEdit();
                ((Button)dialog.AcceptButton).PerformClick();
            }
            // Both classes list the new association's navigation property at once.
            ORDesignerDiagram diagram = (ORDesignerDiagram)((ORDesignerDocView)frame.Pane).CurrentDiagram;
            // Each class shape's association compartment must hold exactly one item, so both ends
            // are shown without reopening the document.
            Assert.All(classes, c => Assert.Single(((ElementListCompartment)((CompartmentShape)diagram.FindShape(c)).FindCompartment("DataClassHasAssociation")).Items));
            shell.SaveDocument(frame);
            // The saved child side gets the chosen key as ThisKey and the parent's Id as OtherKey.
            Assert.Contains(@"Member=""Customer"" Type=""Customer"" IsForeignKey=""true"" ThisKey=""CustomerId"" OtherKey=""Id""", File.ReadAllText(path));
        }
        finally
        {
            shell.Shutdown();
        }
    }

    [Fact]
    public void AConnectorsParticipatingKeysShowTheKeyPairsWhenTheParentListsMoreKeys()
    {
        string path = NewModel("nhib");
        File.WriteAllText(path, WithOrdersAssociation(Model, "Customer_Order"));
        VsShell shell = new VsShell(Path.GetDirectoryName(path)) { Log = s => { } };
        Assert.True(shell.Start());
        try
        {
            WindowFrame frame = shell.OpenDocument(path);
            Association association = ((DataContext)((ORDesignerDocData)frame.DocData).RootElement).Elements.OfType<DataClass>().First().AssociationsToAllChildren.Single();
            // The NHibernate association editor fills the two lists apart, so the parent's side can
            // list a key that the child's side has no partner for.
            using (var transaction = association.Store.TransactionManager.BeginTransaction("Keys"))
            {
                association.FKSource = "Id,Name";
                association.FKTarget = "CustomerId";
                transaction.Commit();
            }
            object connector = ((ORDesignerDocView)frame.Pane).CurrentDiagram.FindShape(association);
            using (PropertyGrid grid = new PropertyGrid { SelectedObject = connector })
            {
                GridItem root = grid.SelectedGridItem;
                // The walk climbs from the selected item to the root so the search starts from the
                // top of the grid's item tree.
                while (root.Parent != null)
                {
                    root = root.Parent;
                }
                // Properties sit one level below the root's category items, so only that level is
                // searched for the participating-keys descriptor.
                GridItem keys = root.GridItems.Cast<GridItem>().SelectMany(c => c.GridItems.Cast<GridItem>())
                    .Single(i => i.PropertyDescriptor is LannoTo.ORDesigner.UI.ParticipatingKeysPropertyDescriptor);
                // Keys are paired by position: "Id" pairs with "CustomerId", and "Name" has no
                // partner and is left out of the displayed text.
                Assert.Equal("Customer.Id -> Order.CustomerId", keys.PropertyDescriptor.Converter.ConvertToString((System.ComponentModel.ITypeDescriptorContext)keys, keys.Value));
            }
        }
        finally
        {
            shell.Shutdown();
        }
    }
}
