/*
 * Tests drive a VsShell host. One writes a model into a fresh temp folder, copies the C# or VB
 * ModelClasses.tt template beside it, runs the custom tool and checks that the generated text
 * lists the model's class and column. The other starts the host with a local update file and
 * watches for the update notice. Each test starts the shell before acting and shuts it down in a
 * finally block.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using LannoTo.ORDesigner;
using VsHost;
using Xunit;

/// <summary>Template jobs (the "VisualEntity" directive processor under the T4 engine, the template commands) and the update check.</summary>
[Collection("Shell")]
public class TemplateTests
{
    /// <summary>
    /// The smallest model the template needs: one table with a single Int32 primary-key column, so
    /// the output should name Customer and Id : System.Int32.
    /// </summary>
    const string Model =
@"<?xml version=""1.0"" encoding=""utf-8""?>
<Database Name=""Shop"" Class=""ShopDataContext"" xmlns=""http://schemas.microsoft.com/linqtosql/dbml/2007"">
  <Table Name=""dbo.Customers"" Member=""Customers"">
    <Type Name=""Customer"">
      <Column Name=""Id"" Type=""System.Int32"" DbType=""Int NOT NULL"" IsPrimaryKey=""true"" />
    </Type>
  </Table>
</Database>";

    static string NewModel()
    {
        // A GUID-named folder per call keeps runs from sharing models, templates or generated
        // output.
        string folder = Path.Combine(Path.GetTempPath(), "templatetests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        string path = Path.Combine(folder, "Shop.l2s");
        File.WriteAllText(path, Model);
        return path;
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void VisualEntityTemplateListsTheModelsClasses(bool visualBasic)
    {
        string path = NewModel();
        if (visualBasic)
        {
            // In the Visual Basic case an empty project file with the model's name sits beside the
            // model before the host starts on the folder.
            File.WriteAllText(Path.ChangeExtension(path, ".vbproj"), "");
        }
        string template = Path.Combine(Path.GetDirectoryName(path), "Classes.tt");
        VsShell shell = new VsShell(Path.GetDirectoryName(path)) { Log = s => { } };
        Assert.True(shell.Start());
        try
        {
            // The shipped template refers to Model.l2s, and the replace points it at the model
            // NewModel wrote.
            File.WriteAllText(template, File.ReadAllText(Path.Combine(visualBasic ? ApplicationInfo.VBTemplatePath : ApplicationInfo.CSTemplatePath, "ModelClasses.tt")).Replace("Model.l2s", "Shop.l2s"));
            // Run Custom Tool on a .tt: the T4 engine, the processor the package registered, the model.
            Assert.True(shell.RunCustomTool(template));
            // Output lands next to the template with a .txt extension, so Classes.tt gives
            // Classes.txt.
            string output = File.ReadAllText(Path.ChangeExtension(template, ".txt"));
            Assert.Contains("Customer", output);
            Assert.Contains("Id : System.Int32", output);
        }
        finally
        {
            shell.Shutdown();
        }
    }

    /// <summary>Starts the host with the update file announcing the build; the notice box, if any, once seen, is closed.</summary>
    static bool UpdateCheckShowsNotice(string build)
    {
        string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "lastestversion.txt");
        File.WriteAllText(file, build);
        // Clearing both stored values lets the check run again, and a non-empty LastestVisitTime
        // ends the wait below.
        StringStorage.Write("LastestVisitTime", "");
        StringStorage.Write("LastestBuild", "");
        VsShell shell = new VsShell(Path.GetTempPath()) { Log = s => { } };
        bool shown = false;
        try
        {
            Assert.True(shell.Start());
            // Polls up to 200 times at 50 ms each, about 10 seconds, and closes the notice once,
            // on its own thread, via BeginInvoke.
            for (int i = 0; i < 200 && StringStorage.Read("LastestVisitTime") == ""; i++)
            {
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == LannoTo.ORDesigner.Properties.UIStrings.CheckForUpdateDialogTitle);
                if (box != null && !shown)
                {
                    shown = true;
                    box.BeginInvoke(new Action(box.Close));
                }
                Thread.Sleep(50);
            }
            Assert.NotEqual("", StringStorage.Read("LastestVisitTime"));
            Assert.Equal("", StringStorage.Read("LastestBuild"));
            return shown;
        }
        finally
        {
            shell.Shutdown();
            File.Delete(file);
        }
    }

    [Fact]
    public void UpdateCheckTellsOfANewerBuildOnly()
    {
        // A build of 99.0 must bring up the notice and 0.1 must not.
        Assert.True(UpdateCheckShowsNotice("99.0"));
        Assert.False(UpdateCheckShowsNotice("0.1"));
    }
}
