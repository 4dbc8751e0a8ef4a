// Stand-in for Visual Studio itself: the program's entry. "VsHost [FILE]" starts the shell with
// the file's folder as its solution, loads the add-in and opens FILE; "VsHost --custom-tool FILE"
// loads the add-in and runs the custom tool on FILE without a window.
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace VsHost
{
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            bool customTool = args.Length == 2 && args[0] == "--custom-tool";
            string file = customTool ? args[1] : args.FirstOrDefault();
            if (file != null && !File.Exists(file))
            {
                Console.Error.WriteLine("No file " + file + ".");
                return 2;
            }
            VsShell shell = new VsShell(file == null ? Environment.CurrentDirectory : Path.GetDirectoryName(Path.GetFullPath(file)));
            if (customTool)
            {
                shell.Start();
                bool generated = shell.RunCustomTool(file);
                shell.Shutdown();
                return generated ? 0 : 1;
            }
            Application.EnableVisualStyles();
            // What a UI event throws is reported in the output window, and the shell goes on.
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            Application.ThreadException += (s, e) => shell.WriteLine(e.Exception.ToString());
            using (MainForm form = new MainForm(shell))
            {
                form.Shown += (s, e) =>
                {
                    shell.Start();
                    form.RefreshSolution();
                    if (file != null)
                    {
                        form.Run(() => shell.OpenDocument(file));
                    }
                };
                Application.Run(form);
            }
            shell.Shutdown();
            return 0;
        }
    }
}
