/*
 * Opens a one-table model in a started host and checks how the designer's window is wired. The
 * view's window is a DesignerContainer, and its Designer and the diagram's View point back to the
 * same objects the document view exposes.
 */
using System;
using System.IO;
using LannoTo.ORDesigner;
using LannoTo.ORDesigner.UI;
using VsHost;
using Xunit;

namespace Tests
{
    // The designer's window as the host opens a model.
    public class FormsTests
    {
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
                // Both Assert.Same checks demand identity, so the container must hold the view's
                // own designer and be the diagram's view, not wrappers around them.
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
