// Stand-in for Visual Studio itself: the output window and its panes, the error list (task
// providers' items listed on refresh), and the progress sink handed to a custom tool.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell.Interop;

namespace VsHost
{
    public partial class VsShell : IVsOutputWindow, IVsTaskList, IVsErrorList
    {
        private readonly Dictionary<Guid, OutputPane> panes = new Dictionary<Guid, OutputPane>();
        private readonly Dictionary<uint, IVsTaskProvider> taskProviders = new Dictionary<uint, IVsTaskProvider>();
        private List<string> errorLines = new List<string>();

        /// <summary>Shows the lines of the error list; the shell's log when there is no window.</summary>
        public Action<IList<string>> ShowErrors;

        /// <summary>The file of each error (not warning or message) the error list showed at its last refresh.</summary>
        public List<string> ErrorListErrors { get; private set; } = new List<string>();

        /// <summary>Empties the output window, when there is one.</summary>
        public Action ClearLog = () => { };

        /// <summary>The Build pane, which the output window always has.</summary>
        private void CreateBuildPane()
        {
            panes[new Guid("1BD8A850-02D1-11D1-BEE7-00A0C913D1F8")] = new OutputPane(this, "Build");
        }

        int IVsOutputWindow.GetPane(ref Guid rguidPane, out IVsOutputWindowPane ppPane)
        {
            OutputPane pane;
            panes.TryGetValue(rguidPane, out pane);
            ppPane = pane;
            return pane == null ? E_FAIL : 0;
        }

        int IVsOutputWindow.CreatePane(ref Guid rguidPane, string pszPaneName, int fInitVisible, int fClearWithSolution)
        {
            if (!panes.ContainsKey(rguidPane))
            {
                panes[rguidPane] = new OutputPane(this, pszPaneName);
            }
            return 0;
        }

        int IVsTaskList.RegisterTaskProvider(IVsTaskProvider pProvider, out uint pdwProviderCookie)
        {
            pdwProviderCookie = nextCookie++;
            taskProviders[pdwProviderCookie] = pProvider;
            return 0;
        }

        int IVsTaskList.UnregisterTaskProvider(uint dwProviderCookie)
        {
            taskProviders.Remove(dwProviderCookie);
            return ((IVsTaskList)this).RefreshTasks(0);
        }

        /// <summary>Lists every provider's items again: "file(line): text"; without a window, writes those added since the last listing.</summary>
        int IVsTaskList.RefreshTasks(uint dwProviderCookie)
        {
            // The cookie is ignored: every registered provider is enumerated again, whereas Visual
            // Studio refreshes only the items of the provider the cookie names.
            List<string> lines = new List<string>();
            List<string> errorFiles = new List<string>();
            foreach (IVsTaskProvider provider in taskProviders.Values)
            {
                IVsEnumTaskItems items;
                if (provider.EnumTaskItems(out items) != 0 || items == null)
                {
                    continue;
                }
                IVsTaskItem[] item = new IVsTaskItem[1];
                uint[] fetched = new uint[1];
                while (items.Next(1, item, fetched) == 0 && fetched[0] == 1)
                {
                    string text, document;
                    int line;
                    item[0].get_Text(out text);
                    item[0].Document(out document);
                    item[0].Line(out line);
                    lines.Add(System.IO.Path.GetFileName(document) + "(" + (line + 1) + "): " + text);
                    uint category;
                    if (item[0] is IVsErrorItem && ((IVsErrorItem)item[0]).GetCategory(out category) == 0 && category == 0)
                    {
                        errorFiles.Add(document);
                    }
                }
            }
            ErrorListErrors = errorFiles;
            if (ShowErrors != null)
            {
                ShowErrors(lines);
            }
            else
            {
                lines.Skip(lines.Take(errorLines.Count).SequenceEqual(errorLines) ? errorLines.Count : 0).ToList().ForEach(WriteLine);
            }
            errorLines = lines;
            return 0;
        }

        /// <summary>
        /// Nothing is shown or activated here, unlike Visual Studio, which brings the Error List
        /// window to the front.
        /// </summary>
        int IVsErrorList.BringToFront()
        {
            return 0;
        }

        /// <summary>
        /// These members throw NotImplementedException here, where Visual Studio carries them out.
        /// </summary>
        int IVsOutputWindow.DeletePane(ref Guid rguidPane) => throw new NotImplementedException();
        int IVsTaskList.EnumTaskItems(out IVsEnumTaskItems ppenum) => throw new NotImplementedException();
        int IVsTaskList.AutoFilter(VSTASKCATEGORY cat) => throw new NotImplementedException();
        int IVsTaskList.UpdateProviderInfo(uint dwProviderCookie) => throw new NotImplementedException();
        int IVsTaskList.SetSilentOutputMode(int fSilent) => throw new NotImplementedException();
        int IVsTaskList.DumpOutput(uint dwReserved, VSTASKCATEGORY cat, IStream pstmOutput, out int pfOutputWritten) => throw new NotImplementedException();
        int IVsTaskList.RegisterCustomCategory(ref Guid guidCat, uint dwSortOrder, VSTASKCATEGORY[] pCat) => throw new NotImplementedException();
        int IVsTaskList.UnregisterCustomCategory(VSTASKCATEGORY catAssigned) => throw new NotImplementedException();
        int IVsTaskList.AutoFilter2(ref Guid guidCustomView) => throw new NotImplementedException();
        int IVsErrorList.ForceShowErrors() => throw new NotImplementedException();
    }

    /// <summary>An output window pane: its text goes to the shell's output.</summary>
    public class OutputPane : IVsOutputWindowPane
    {
        private readonly VsShell shell;
        private string name;

        public OutputPane(VsShell shell, string name)
        {
            this.shell = shell;
            this.name = name;
        }

        int IVsOutputWindowPane.OutputString(string pszOutputString)
        {
            shell.Log(pszOutputString);
            return 0;
        }

        /// <summary>
        /// Only the string is logged; the task item arguments are ignored, whereas Visual Studio
        /// also adds an entry to the Task List.
        /// </summary>
        int IVsOutputWindowPane.OutputTaskItemString(string pszOutputString, VSTASKPRIORITY nPriority, VSTASKCATEGORY nCategory, string pszSubcategory, int nBitmap, string pszFilename, uint nLineNum, string pszTaskItemText)
        {
            shell.Log(pszOutputString);
            return 0;
        }

        int IVsOutputWindowPane.Clear()
        {
            shell.ClearLog();
            return 0;
        }

        int IVsOutputWindowPane.Hide() => throw new NotImplementedException();
        int IVsOutputWindowPane.FlushToTaskList() => throw new NotImplementedException();
        int IVsOutputWindowPane.OutputTaskItemStringEx(string pszOutputString, VSTASKPRIORITY nPriority, VSTASKCATEGORY nCategory, string pszSubcategory, int nBitmap, string pszFilename, uint nLineNum, string pszTaskItemText, string pszLookupKwd) => throw new NotImplementedException();
        int IVsOutputWindowPane.SetName(string pszPaneName) => throw new NotImplementedException();
        int IVsOutputWindowPane.OutputStringThreadSafe(string pszOutputString) => throw new NotImplementedException();
        int IVsOutputWindowPane.Activate() => throw new NotImplementedException();
        int IVsOutputWindowPane.GetName(ref string pbstrPaneName) => throw new NotImplementedException();
    }

    /// <summary>The progress sink of a custom tool run: its errors and warnings go to the output.</summary>
    public class GeneratorProgress : IVsGeneratorProgress
    {
        private readonly VsShell shell;
        private readonly string file;

        public GeneratorProgress(VsShell shell, string file)
        {
            this.shell = shell;
            this.file = file;
        }

        public int Errors { get; private set; }

        /// <summary>
        /// The message becomes a line of output, not an Error List entry as in Visual Studio.
        /// </summary>
        int IVsGeneratorProgress.GeneratorError(int fWarning, uint dwLevel, string bstrError, uint dwLine, uint dwColumn)
        {
            if (fWarning == 0)
            {
                Errors++;
            }
            shell.WriteLine(file + "(" + (dwLine + 1) + "," + (dwColumn + 1) + "): " + (fWarning != 0 ? "warning: " : "error: ") + bstrError);
            return 0;
        }

        /// <summary>
        /// Progress is ignored here; Visual Studio shows it on the status bar.
        /// </summary>
        int IVsGeneratorProgress.Progress(uint nComplete, uint nTotal)
        {
            return 0;
        }
    }
}
