/*
 * Drives the designer package inside a started host as a user would. A temporary model with one
 * class is opened, and the class shape is selected. Copy and Paste are then sent through the
 * package's command target, and the model is checked for the pasted copy. Run asks for each
 * command's status before executing it, so a command the package reports as disabled fails the
 * test instead of running.
 */
using System;
using System.ComponentModel.Design;
using System.IO;
using System.Linq;
using LannoTo.ORDesigner;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.OLE.Interop;
using VsHost;
using Xunit;

/// <summary>Copy and paste of what is selected on the diagram, through the package's commands in the host.</summary>
[Collection("Shell")]
public class ClipboardTests
{
    /// <summary>
    /// The host is started and shut down inside the test, and the collection attribute keeps it
    /// from running alongside other "Shell" tests.
    /// </summary>
    [Fact]
    public void ASelectedClassCanBeCopiedAndPastedIntoTheModel()
    {
        string folder = Path.Combine(Path.GetTempPath(), "clipboardtests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        string path = Path.Combine(folder, "Shop.l2s");
        File.WriteAllText(path, @"<?xml version=""1.0"" encoding=""utf-8""?>
<Database Name=""Shop"" Class=""ShopDataContext"" xmlns=""http://schemas.microsoft.com/linqtosql/dbml/2007"">
  <Table Name=""dbo.Customers"" Member=""Customers""><Type Name=""Customer""><Column Name=""Id"" Type=""System.Int32"" DbType=""Int NOT NULL"" IsPrimaryKey=""true"" /></Type></Table>
</Database>");
        VsShell shell = new VsShell(folder) { Log = s => { } };
        Assert.True(shell.Start());
        try
        {
            ORDesignerDocView view = (ORDesignerDocView)shell.OpenDocument(path).Pane;
            ORDesignerDiagram diagram = (ORDesignerDiagram)view.CurrentDiagram;
            DataContext model = (DataContext)view.DocData.RootElement;
            IOleCommandTarget package = (IOleCommandTarget)shell.Packages.Single();

            view.CurrentDesigner.Selection.Set(new DiagramItem(diagram.FindShape(model.Elements.OfType<DataClass>().Single())));
            Assert.True(Run(package, StandardCommands.Copy));
            diagram.SelectionManager.SelectDataContext();
            // Selecting the data context first makes the model root the paste target. The copy is
            // expected at the end of Elements, so Last() finds it. Because "Customer" is taken, it
            // is named "Customer1" and keeps its single column Id.
            Assert.True(Run(package, StandardCommands.Paste));
            DataClass pasted = model.Elements.OfType<DataClass>().Last();
            Assert.Equal("Customer1: Id", pasted.Name + ": " + string.Join(", ", pasted.MemberProperty.Select(p => p.Name)));
        }
        finally
        {
            shell.Shutdown();
        }
    }

    /// <summary>Runs the command when its status is enabled; false when it is not.</summary>
    static bool Run(IOleCommandTarget target, CommandID id)
    {
        Guid group = id.Guid;
        OLECMD[] status = { new OLECMD { cmdID = (uint)id.ID } };
        Assert.Equal(0, target.QueryStatus(ref group, 1, status, IntPtr.Zero));
        // Bit 2 of cmdf is the OLECMDF enabled flag. Because && short-circuits, Exec runs only for
        // an enabled command, and it must then return 0 (S_OK) for the result to be true.
        return (status[0].cmdf & 2) != 0 && target.Exec(ref group, (uint)id.ID, 0, IntPtr.Zero, IntPtr.Zero) == 0;
    }
}
