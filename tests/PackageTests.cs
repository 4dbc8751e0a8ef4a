/*
 * Tests that start a hosted shell on a temporary folder holding one LINQ to SQL model, and check
 * what the ORDesigner package does there. They cover which serializer, code generator and designer
 * service it registers, what code its custom tool writes, and how edits made in the designer,
 * through a shape's property or through a builder for a closed model are saved back to the file.
 * They also check that the add-class command changes the open model and that an option page
 * setting is read back after a restart. Each test makes its own folder through NewSolution, starts
 * a VsShell on it and shuts the shell down afterwards. Model edits are made inside a store
 * transaction that is committed before saving.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using LannoTo.ORDesigner;
using LannoTo.ORDesigner.Extensibility;
using Microsoft.VisualStudio.Shell.Interop;
using VsHost;
using Xunit;

/// <summary>The package's tests share the process-wide services of the shell: they run alone.</summary>
[CollectionDefinition("Shell", DisableParallelization = true)]
public class ShellCollection
{
}

/// <summary>The start as the host runs it: add-in, package, registered services, custom tool, options.</summary>
[Collection("Shell")]
public class PackageTests
{
    /// <summary>
    /// A DBML document with one table mapped to one entity type, Customer, whose Class, table Name
    /// and EntityNamespace the generated-code checks look for, and whose Type name the designer
    /// tests rename.
    /// </summary>
    const string Model =
@"<?xml version=""1.0"" encoding=""utf-8""?>
<Database Name=""Shop"" Class=""ShopDataContext"" ContextNamespace=""Shop"" EntityNamespace=""Shop.Entities"" xmlns=""http://schemas.microsoft.com/linqtosql/dbml/2007"">
  <Table Name=""dbo.Customers"" Member=""Customers"">
    <Type Name=""Customer"">
      <Column Name=""Id"" Type=""System.Int32"" DbType=""Int NOT NULL"" IsPrimaryKey=""true"" />
      <Column Name=""Name"" Type=""System.String"" DbType=""NVarChar(50)"" CanBeNull=""true"" />
    </Type>
  </Table>
</Database>";

    static string NewSolution()
    {
        // A fresh GUID in the folder name keeps each test's files apart from every other run; the
        // folders are not deleted here.
        string folder = Path.Combine(Path.GetTempPath(), "pkgtests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        // The model's extension "l2s" is the key the tests use to look up the serializer and
        // generator, and the custom tool writes Shop.designer.cs beside it.
        File.WriteAllText(Path.Combine(folder, "Shop.l2s"), Model);
        return folder;
    }

    [Fact]
    public void StartLoadsThePackageWhoseServicesGenerateTheModelsCode()
    {
        string folder = NewSolution();
        StringBuilder log = new StringBuilder();
        // Log collects the shell's messages so that, if Start fails, they become the assertion's
        // message.
        VsShell shell = new VsShell(folder) { Log = s => log.Append(s) };
        Assert.True(shell.Start(), log.ToString());
        try
        {
            // Single also checks that exactly one package was loaded.
            Assert.IsType<ORDesignerPackage>(shell.Packages.Single());
            Assert.IsType<DBMLSerializer>(GlobalExtensibility.GetSerializer("l2s"));
            Assert.IsType<DBMLGenerator>(GlobalExtensibility.GetDefaultCodeGenerator("l2s"));
            Assert.IsType<DataClassDesigners>(Services.IDataClassDesigners);

            // Running the custom tool writes Shop.designer.cs next to the model; the three checks
            // then match the context class from Class, the mapping attribute from the table Name,
            // and the EntityNamespace.
            shell.RunCustomTool(Path.Combine(folder, "Shop.l2s"));
            string code = File.ReadAllText(Path.Combine(folder, "Shop.designer.cs"));
            Assert.Contains("public partial class ShopDataContext : System.Data.Linq.DataContext", code);
            Assert.Contains("[System.Data.Linq.Mapping.Table(Name=\"dbo.Customers\")]", code);
            Assert.Contains("namespace Shop.Entities", code);
        }
        finally
        {
            shell.Shutdown();
        }
    }

    [Fact]
    public void ModelOpenedInTheDesignerIsSavedBack()
    {
        string folder = NewSolution();
        string path = Path.Combine(folder, "Shop.l2s");
        VsShell shell = new VsShell(folder) { Log = s => { } };
        Assert.True(shell.Start());
        try
        {
            WindowFrame frame = shell.OpenDocument(path);
            ORDesignerDocData docData = Assert.IsType<ORDesignerDocData>(frame.DocData);
            DataClass customer = ((DataContext)docData.RootElement).Elements.OfType<DataClass>().Single();
            Assert.Equal("Customer", customer.Name);
            // The rename is made in a store transaction and committed before SaveDocument, so the
            // save sees the new name.
            using (var transaction = customer.Store.TransactionManager.BeginTransaction("Rename"))
            {
                customer.Name = "Client";
                transaction.Commit();
            }
            shell.SaveDocument(frame);
            Assert.Contains("Name=\"Client\"", File.ReadAllText(path));
            // Saving the document also writes a diagram file, named by appending ".diagram" to the
            // model's path.
            Assert.True(File.Exists(path + ".diagram"));
        }
        finally
        {
            shell.Shutdown();
        }
    }

    [Fact]
    public void ClassRenamedThroughItsShapesPropertyInTheGridIsSaved()
    {
        string folder = NewSolution();
        string path = Path.Combine(folder, "Shop.l2s");
        VsShell shell = new VsShell(folder) { Log = s => { } };
        Assert.True(shell.Start());
        try
        {
            WindowFrame frame = shell.OpenDocument(path);
            DataClass customer = ((DataContext)((ORDesignerDocData)frame.DocData).RootElement).Elements.OfType<DataClass>().Single();
            object shape = ((Microsoft.VisualStudio.Modeling.Shell.DiagramDocView)frame.Pane).CurrentDiagram.FindShape(customer);
            // The rename goes through the shape's property descriptor, as the property grid would,
            // with no transaction opened by the test; the saved file must still show "Client", so
            // the descriptor has to carry the change to the DataClass.
            System.ComponentModel.TypeDescriptor.GetProperties(shape)["Name"].SetValue(shape, "Client");
            shell.SaveDocument(frame);
            Assert.Contains("Name=\"Client\"", File.ReadAllText(path));
        }
        finally
        {
            shell.Shutdown();
        }
    }

    [Fact]
    public void AddClassCommandIsOfferedOnTheActiveDiagramAndAddsAClass()
    {
        string folder = NewSolution();
        VsShell shell = new VsShell(folder) { Log = s => { } };
        Assert.True(shell.Start());
        try
        {
            WindowFrame frame = shell.OpenDocument(Path.Combine(folder, "Shop.l2s"));
            // The menu command service is taken from the package itself, where its commands are
            // registered.
            var menu = (System.ComponentModel.Design.IMenuCommandService)((IServiceProvider)shell.Packages.Single()).GetService(typeof(System.ComponentModel.Design.IMenuCommandService));
            var command = (Microsoft.VisualStudio.Shell.OleMenuCommand)menu.FindCommand(LannoTo.ORDesigner.Constants.CommandAddClass);
            // A nonzero OleStatus together with Visible and Enabled shows the command is offered
            // while the opened diagram is active.
            Assert.NotEqual(0, command.OleStatus);
            Assert.True(command.Visible && command.Enabled);
            command.Invoke();
            // Two classes: the model's Customer plus the one the command added.
            Assert.Equal(2, ((DataContext)((ORDesignerDocData)frame.DocData).RootElement).Elements.OfType<DataClass>().Count());
        }
        finally
        {
            shell.Shutdown();
        }
    }

    [Fact]
    public void ClosedModelIsOpenedWithoutTheDesignerAndSavedToItsFile()
    {
        string folder = NewSolution();
        string path = Path.Combine(folder, "Shop.l2s");
        VsShell shell = new VsShell(folder) { Log = s => { } };
        Assert.True(shell.Start());
        try
        {
            // The item is looked up in the solution first and added to the project only if it is
            // not found.
            EnvDTE.ProjectItem item = shell.Dte.Solution.FindProjectItem(path) ?? shell.Dte.Project.ProjectItems.AddFromFile(path);
            IDataClassDesigners designers = Services.IDataClassDesigners;
            // The file was never opened in the designer, so OpenModel loads it without one; Save
            // writes the change to the file and Close releases the builder.
            Assert.False(designers.IsDesignerActive(item));
            IModelBuilder builder = designers.OpenModel(item);
            DataContext model = (DataContext)builder.ObjectModel;
            using (var transaction = model.Store.TransactionManager.BeginTransaction("Namespace"))
            {
                model.ContextNamespace = "Shop.Data";
                transaction.Commit();
            }
            builder.Save();
            builder.Close();
            Assert.Contains("ContextNamespace=\"Shop.Data\"", File.ReadAllText(path));
        }
        finally
        {
            shell.Shutdown();
        }
    }

    [Fact]
    public void OptionPageSettingsAreReadBackByDesignerOptions()
    {
        string folder = NewSolution();
        VsShell first = new VsShell(folder) { Log = s => { } };
        Assert.True(first.Start());
        object automation;
        // 0 is S_OK; the automation object returned for "VisualEntity.General" is the option page
        // itself.
        Assert.Equal(0, first.Packages.Single().GetAutomationObject("VisualEntity.General", out automation));
        ORDesignerOptionPage page = (ORDesignerOptionPage)automation;
        page.EnableCamelName = false;
        page.SaveSettingsToStorage();
        // The first shell is shut down before the second starts, so the setting can only reach
        // DesignerOptions through storage.
        first.Shutdown();

        VsShell second = new VsShell(folder) { Log = s => { } };
        Assert.True(second.Start());
        try
        {
            Assert.False(DesignerOptions.EnableCamelName);
        }
        finally
        {
            // Sets EnableCamelName back to true and stores it, since the stored value outlives the
            // shell and later runs would read it.
            DesignerOptions.GeneralSettingsPage.EnableCamelName = true;
            ((ORDesignerOptionPage)DesignerOptions.GeneralSettingsPage).SaveSettingsToStorage();
            second.Shutdown();
        }
    }
}
