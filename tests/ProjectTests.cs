/*
 * Tests of what the package does when the project system adds, lists or renames files. Model items
 * get the VECodeGenerator custom tool, and companion files named after the model are nested under
 * it and renamed along with it. In a .vbproj project the custom tool writes Visual Basic, and
 * renaming the root namespace symbol updates the settings reference in both a closed model file
 * and a model open in the designer. Each test builds a folder named Shop through NewSolution,
 * starts a VsShell on it and shuts the shell down in finally.
 */
using System;
using System.IO;
using System.Linq;
using LannoTo.ORDesigner;
using VsHost;
using Xunit;

/// <summary>Jobs the project system starts: the folder's model at start, an added and renamed model, a Visual Basic project, a renamed namespace.</summary>
[Collection("Shell")]
public class ProjectTests
{
    /// <summary>
    /// The Connection names its settings object under the Shop namespace, Shop.Properties.Settings;
    /// the namespace-rename test expects it to become Store.Properties.Settings.
    /// </summary>
    const string Model =
@"<?xml version=""1.0"" encoding=""utf-8""?>
<Database Name=""Shop"" Class=""ShopDataContext"" xmlns=""http://schemas.microsoft.com/linqtosql/dbml/2007"">
  <Connection Mode=""ApplicationSettings"" ConnectionString=""Data Source=.;Initial Catalog=Shop;Integrated Security=True"" SettingsObjectName=""Shop.Properties.Settings"" SettingsPropertyName=""ShopConnectionString"" Provider=""System.Data.SqlClient"" />
  <Table Name=""dbo.Customers"" Member=""Customers"">
    <Type Name=""Customer"">
      <Column Name=""Id"" Type=""System.Int32"" DbType=""Int NOT NULL"" IsPrimaryKey=""true"" />
    </Type>
  </Table>
</Database>";

    /// <summary>A solution folder named Shop (the project's root namespace) holding these files.</summary>
    static string NewSolution(params string[] files)
    {
        // The folder is itself named Shop inside a unique temp folder, so the project's root
        // namespace matches the namespace in Model's settings object.
        string folder = Path.Combine(Path.GetTempPath(), "projecttests-" + Guid.NewGuid().ToString("N"), "Shop");
        Directory.CreateDirectory(folder);
        // Files whose names end in "proj" get an empty project element, as Shop.vbproj does in the
        // Visual Basic test; every other file gets Model's text.
        Array.ForEach(files, f => File.WriteAllText(Path.Combine(folder, f), f.EndsWith("proj") ? "<Project />" : Model));
        return folder;
    }

    static string[] Nested(EnvDTE.ProjectItem item)
    {
        // Returns the names of the items nested under the given item in collection order, which
        // the tests compare as ordered arrays.
        return item.ProjectItems.Cast<EnvDTE.ProjectItem>().Select(i => i.Name).ToArray();
    }

    [Fact]
    public void AddedModelGetsTheCustomToolAndItsCompanionsWhichFollowItsRename()
    {
        string folder = NewSolution();
        VsShell shell = new VsShell(folder) { Log = s => { } };
        Assert.True(shell.Start());
        try
        {
            string path = Path.Combine(folder, "Shop.deco");
            File.WriteAllText(path, Model);
            // Shop.deco.diagram follows the full model file name, while Shop.designer.view follows
            // the name without its extension; both are expected nested once the model is added.
            File.WriteAllText(path + ".diagram", "");
            File.WriteAllText(Path.Combine(folder, "Shop.designer.view"), "");
            EnvDTE.ProjectItem item = shell.Dte.Project.ProjectItems.AddFromFile(path);
            Assert.Equal("VECodeGenerator", item.Properties.Item("CustomTool").Value);
            Assert.Equal(new[] { "Shop.deco.diagram", "Shop.designer.view" }, Nested(item));

            // Renaming to Sales.deco renames both companions the same way, and the File.Exists
            // check shows the view file is renamed on disk too.
            item.Name = "Sales.deco";
            Assert.Equal(new[] { "Sales.deco.diagram", "Sales.designer.view" }, Nested(item));
            Assert.True(File.Exists(Path.Combine(folder, "Sales.designer.view")));
        }
        finally
        {
            shell.Shutdown();
        }
    }

    [Fact]
    public void AddedLinqToSqlModelsCompanionsFollowItsRename()
    {
        string folder = NewSolution();
        VsShell shell = new VsShell(folder) { Log = s => { } };
        Assert.True(shell.Start());
        try
        {
            string path = Path.Combine(folder, "Shop.l2s");
            File.WriteAllText(path, Model);
            File.WriteAllText(Path.Combine(folder, "Shop.designer.view"), "");
            EnvDTE.ProjectItem item = shell.Dte.Project.ProjectItems.AddFromFile(path);
            // Only Shop.designer.view is written beside the l2s model, so it is the only nested
            // name expected.
            Assert.Equal(new[] { "Shop.designer.view" }, Nested(item));

            item.Name = "Sales.l2s";
            Assert.Equal(new[] { "Sales.designer.view" }, Nested(item));
        }
        finally
        {
            shell.Shutdown();
        }
    }

    [Fact]
    public void ModelInTheFolderAtStartHasTheCustomToolAndItsCompanionsNested()
    {
        string folder = NewSolution("Shop.l2s", "Shop.l2s.diagram", "Shop.designer.view", "Shop.designer.cs");
        VsShell shell = new VsShell(folder) { Log = s => { } };
        Assert.True(shell.Start());
        try
        {
            EnvDTE.ProjectItem item = shell.Dte.Project.ProjectItems.Item(1);
            // The companions are nested under the model instead of listed beside it, so the
            // project holds a single item.
            Assert.Equal(1, shell.Dte.Project.ProjectItems.Count);
            Assert.Equal("VECodeGenerator", item.Properties.Item("CustomTool").Value);
            // Expected order: diagram, view, then the generated code.
            Assert.Equal(new[] { "Shop.l2s.diagram", "Shop.designer.view", "Shop.designer.cs" }, Nested(item));
        }
        finally
        {
            shell.Shutdown();
        }
    }

    [Fact]
    public void CustomToolInAVisualBasicProjectWritesVisualBasic()
    {
        string folder = NewSolution("Shop.vbproj", "Shop.l2s");
        VsShell shell = new VsShell(folder) { Log = s => { } };
        Assert.True(shell.Start());
        try
        {
            shell.RunCustomTool(Path.Combine(folder, "Shop.l2s"));
            // In the .vbproj project the output is Shop.designer.vb and holds the Visual Basic
            // Inherits line.
            Assert.Contains("Inherits System.Data.Linq.DataContext", File.ReadAllText(Path.Combine(folder, "Shop.designer.vb")));
        }
        finally
        {
            shell.Shutdown();
        }
    }

    [Fact]
    public void RenamedRootNamespaceReachesClosedAndOpenModels()
    {
        string folder = NewSolution("Shop.deco", "Sales.deco");
        VsShell shell = new VsShell(folder) { Log = s => { } };
        Assert.True(shell.Start());
        try
        {
            // Both models run their custom tool first; then Sales.deco is opened in the designer
            // while Shop.deco stays closed.
            shell.RunCustomTool(Path.Combine(folder, "Shop.deco"));
            shell.RunCustomTool(Path.Combine(folder, "Sales.deco"));
            WindowFrame frame = shell.OpenDocument(Path.Combine(folder, "Sales.deco"));

            // The expected count of 2 matches the two models; the closed one is checked in its
            // file on disk and the open one through its DesignConnection.
            Assert.Equal(2, shell.RenameSymbol("Shop", "Store"));
            Assert.Contains("SettingsObjectName=\"Store.Properties.Settings\"", File.ReadAllText(Path.Combine(folder, "Shop.deco")));
            Assert.Equal("Store.Properties.Settings", ((DataContext)((ORDesignerDocData)frame.DocData).RootElement).DesignConnection.SettingsObjectName);
        }
        finally
        {
            shell.Shutdown();
        }
    }
}
