using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using LannoTo.ORDesigner;
using Mono.TextTemplating;
using VsHost;
using Xunit;

/// <summary>Template jobs (the "VisualEntity" directive processor under the T4 engine, the template commands) and the update check.</summary>
[Collection("Shell")]
public class TemplateTests
{
    const string Model =
@"<?xml version=""1.0"" encoding=""utf-8""?>
<Database Name=""Shop"" Class=""ShopDataContext"" xmlns=""http://schemas.microsoft.com/linqtosql/dbml/2007"">
  <Table Name=""dbo.Customers"" Member=""Customers"">
    <Type Name=""Customer"">
      <Column Name=""Id"" Type=""System.Int32"" DbType=""Int NOT NULL"" IsPrimaryKey=""true"" />
    </Type>
  </Table>
</Database>";

    /// <summary>The T4 engine's host as Visual Studio's: directive processors by registered name, services from the shell.</summary>
    class T4Host : TemplateGenerator, IServiceProvider
    {
        public VsShell Shell;

        public object GetService(Type serviceType)
        {
            return serviceType == typeof(EnvDTE.DTE) ? Shell.Dte : null;
        }
    }

    static string NewModel()
    {
        string folder = Path.Combine(Path.GetTempPath(), "templatetests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        string path = Path.Combine(folder, "Shop.l2s");
        File.WriteAllText(path, Model);
        return path;
    }

    [Fact]
    public void VisualEntityDirectiveGivesTheTemplateTheModel()
    {
        string path = NewModel();
        string template = Path.Combine(Path.GetDirectoryName(path), "Names.tt");
        File.WriteAllText(template,
            "<#@ template inherits=\"Microsoft.VisualStudio.TextTemplating.VSHost.ModelingTextTransformation\" hostspecific=\"true\" #>\n" +
            "<#@ VisualEntity processor=\"" + ORDesignerDirectiveProcessorBase.ORDesignerDirectiveProcessorName + "\" requires=\"ModelFile='Shop.l2s'\" #>\n" +
            "<#= this.Database.Name #>");
        VsShell shell = new VsShell(Path.GetDirectoryName(path)) { Log = s => { } };
        Assert.True(shell.Start());
        try
        {
            var host = new T4Host { Shell = shell };
            host.AddDirectiveProcessor(ORDesignerDirectiveProcessorBase.ORDesignerDirectiveProcessorName, typeof(ORDesignerDirectiveProcessor).FullName, typeof(ORDesignerDirectiveProcessor).Assembly.Location);
            string language, code;
            string[] references;
            // The engine runs the directive processor and writes the transformation class (compiling
            // it needs csc beside Mono's mscorlib, which this Mono lacks).
            bool done = host.PreprocessTemplate(template, "Names", "Shop", File.ReadAllText(template), out language, out references, out code);
            Assert.True(done, string.Join("\n", host.Errors));
            Assert.Contains("ModelingTextTransformation", code);
            Assert.Contains("this.AddDomainModel(typeof(LannoTo.ORDesigner.ORDesignerDomainModel))", code);
            Assert.Contains("LannoTo.CodeGenerator.Linq.IDatabase Database", code);
            Assert.Contains("this._database = LannoTo.ORDesigner.ORDesignerSerializationHelper.Instance.LoadCSModel(serializationResult, this.Store, ", code);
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
        StringStorage.Write("LastestVisitTime", "");
        StringStorage.Write("LastestBuild", "");
        VsShell shell = new VsShell(Path.GetTempPath()) { Log = s => { } };
        bool shown = false;
        try
        {
            Assert.True(shell.Start());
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
        Assert.True(UpdateCheckShowsNotice("99.0"));
        Assert.False(UpdateCheckShowsNotice("0.1"));
    }
}
