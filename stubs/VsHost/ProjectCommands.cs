// Stand-in for Visual Studio itself: the project system's part in the solution tree. Add Existing
// Item, Rename and the project's opening with the folder's files go through the DTE's project
// items; a renamed file's open document follows it, and the editor factory of an added or renamed
// file is notified (IVsEditorFactoryNotify); Rename Symbol tells the custom tool of each model
// (IVsRefactorNotify) as a language service does; a folder holding a *.vbproj is a Visual Basic project.
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.VisualStudio.Designer.Interfaces;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell.Interop;

namespace VsHost
{
    public partial class Project
    {
        public const string CSharpKind = "{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}";
        public const string VisualBasicKind = "{F184B08F-C81C-45F6-A57F-5ABD9991F28F}";
        public const string CSharpGenerators = "{FAE04EC1-301F-11D3-BF4B-00C04F79EFBC}";
        public const string VisualBasicGenerators = "{164B10B9-B200-11D0-8C61-00A0C91E29D5}";

        /// <summary>True when the folder holds a Visual Basic project file (*.vbproj).</summary>
        public bool IsVisualBasic { get; private set; }

        /// <summary>The language of the project's code model (vsCMLanguageVB or vsCMLanguageCSharp).</summary>
        public string Language => IsVisualBasic ? "{B5E9BD33-6D3E-4B5D-925E-8A43B79820B4}" : "{B5E9BD34-6D3E-4B5D-925E-8A43B79820B4}";

        /// <summary>The category the custom tools of the project's language are registered under.</summary>
        public string GeneratorCategory => IsVisualBasic ? VisualBasicGenerators : CSharpGenerators;
    }

    /// <summary>The project's code provider, as the project system serves it to its custom tools.</summary>
    public class CodeDomProviderService : IVSMDCodeDomProvider
    {
        public CodeDomProviderService(Project project)
        {
            CodeDomProvider = System.CodeDom.Compiler.CodeDomProvider.CreateProvider(project.IsVisualBasic ? "VisualBasic" : "CSharp");
        }

        public object CodeDomProvider { get; private set; }
    }

    public partial class VsShell
    {
        /// <summary>
        /// Adds the files to the project as Add Existing Item does: a file from elsewhere is copied
        /// into the solution folder first; models go in before the other files, so that the
        /// package nests the companions chosen with them.
        /// </summary>
        public void AddExistingItems(string[] files)
        {
            string[] paths = files.Select(f => Path.Combine(Dte.Folder, Path.GetFileName(f))).ToArray();
            for (int i = 0; i < files.Length; i++)
            {
                if (!string.Equals(Path.GetFullPath(files[i]), paths[i], StringComparison.OrdinalIgnoreCase))
                {
                    File.Copy(files[i], paths[i], true);
                }
            }
            foreach (string path in paths.OrderBy(p => EditorFactory(p) == null))
            {
                if (Dte.Solution.FindProjectItem(path) == null)
                {
                    Dte.Project.ProjectItems.AddFromFile(path);
                }
            }
        }

        /// <summary>
        /// Makes the solution folder's files the project's items as Add Existing Item adds them (the
        /// package sets each model's custom tool and nests its companions), then nests each model's
        /// generated file under it, as a project file remembers them; no file is written.
        /// </summary>
        public void AddFolderItems()
        {
            AddExistingItems(Directory.GetFiles(Dte.Folder).OrderBy(f => f, StringComparer.OrdinalIgnoreCase).ToArray());
            Type type = FindGenerator(CustomToolName, Dte.Project.GeneratorCategory);
            foreach (ProjectItem model in ((ProjectItems)Dte.Project.ProjectItems).All().Where(i => type != null && CustomToolName.Equals(i.Properties.Item("CustomTool").Value)).ToArray())
            {
                string generated;
                NewGenerator(type, model, out generated);
                if (File.Exists(generated))
                {
                    model.ProjectItems.AddFromFile(generated);
                }
            }
        }

        /// <summary>The factory of the editor registered for the file's extension when it asks to be notified, else null.</summary>
        private IVsEditorFactoryNotify EditorFactory(string path)
        {
            Attribute registration = Registrations("ProvideEditorExtensionAttribute")
                .FirstOrDefault(a => string.Equals((string)Value(a, "Extension"), Path.GetExtension(path), StringComparison.OrdinalIgnoreCase));
            Guid editorGuid = registration == null ? Guid.Empty : ((Type)Value(registration, "FactoryType")).GUID;
            return editors.Values.Where(e => e.Key == editorGuid).Select(e => e.Value).OfType<IVsEditorFactoryNotify>().FirstOrDefault();
        }

        /// <summary>Tells the editor factory of a file added to the project.</summary>
        private void NotifyItemAdded(string path)
        {
            IVsEditorFactoryNotify factory = EditorFactory(path);
            ProjectItem item = Dte.Project.Find(path);
            if (factory != null && item != null)
            {
                Marshal.ThrowExceptionForHR(factory.NotifyItemAdded(0, Dte.Project.Hierarchy, Dte.Project.Hierarchy.ItemId(item), path));
            }
        }

        /// <summary>Renames the file's open document, then tells its editor factory that it was renamed in the project.</summary>
        private void OnItemRenamed(string oldPath, string newPath)
        {
            foreach (WindowFrame frame in documents.Values.Where(f => string.Equals(f.Document, oldPath, StringComparison.OrdinalIgnoreCase)))
            {
                frame.Document = newPath;
                IVsPersistDocData persist = frame.DocData as IVsPersistDocData;
                if (persist != null)
                {
                    Marshal.ThrowExceptionForHR(persist.RenameDocData(0, Dte.Project.Hierarchy, Dte.Project.Hierarchy.ItemId(Dte.Project.Find(newPath)), newPath));
                }
            }
            IVsEditorFactoryNotify factory = EditorFactory(newPath);
            ProjectItem item = Dte.Project.Find(newPath);
            if (factory != null && item != null)
            {
                Marshal.ThrowExceptionForHR(factory.NotifyItemRenamed(Dte.Project.Hierarchy, Dte.Project.Hierarchy.ItemId(item), oldPath, newPath));
            }
        }

        /// <summary>
        /// Renames a symbol as the language service reports it: a plain dotted name is a namespace
        /// ("Ns(NsName(A),NsName(B))"), anything else is taken as an RQName. The custom tool of
        /// each item that has its generated file hears of it before and after, through that file;
        /// returns how many took part.
        /// </summary>
        public int RenameSymbol(string oldName, string newName)
        {
            string rqName = oldName.Contains("(") ? oldName : "Ns(" + string.Join(",", oldName.Split('.').Select(p => "NsName(" + p + ")")) + ")";
            Type type = FindGenerator(CustomToolName, Dte.Project.GeneratorCategory);
            int notified = 0;
            foreach (ProjectItem model in ((ProjectItems)Dte.Project.ProjectItems).All().Where(i => i.Children.Count > 0).ToArray())
            {
                string outputPath;
                IVsSingleFileGenerator generator = NewGenerator(type, model, out outputPath);
                ProjectItem generated = model.Children.List.FirstOrDefault(c => string.Equals(c.Name, Path.GetFileName(outputPath), StringComparison.OrdinalIgnoreCase));
                IVsRefactorNotify notify = generator as IVsRefactorNotify;
                Array checkout;
                if (generated == null || notify == null
                    || notify.OnBeforeGlobalSymbolRenamed(Dte.Project.Hierarchy, Dte.Project.Hierarchy.ItemId(generated), 1, new[] { rqName }, newName, out checkout) != 0)
                {
                    continue;
                }
                Marshal.ThrowExceptionForHR(notify.OnGlobalSymbolRenamed(Dte.Project.Hierarchy, Dte.Project.Hierarchy.ItemId(generated), 1, new[] { rqName }, newName));
                notified++;
            }
            WriteLine("Renamed " + rqName + " to " + newName + "; custom tools told: " + notified + ".");
            return notified;
        }
    }

    /// <summary>The solution tree's context menu: Add Existing Item, Rename, Rename Symbol.</summary>
    public static class ProjectCommands
    {
        public static ContextMenuStrip Menu(MainForm form, VsShell shell, TreeView solution)
        {
            ContextMenuStrip menu = new ContextMenuStrip();
            solution.NodeMouseClick += (s, e) => solution.SelectedNode = e.Node;
            menu.Items.Add("Add Existing &Item...", null, (s, e) =>
            {
                using (OpenFileDialog dialog = new OpenFileDialog { Multiselect = true, InitialDirectory = shell.Dte.Folder })
                {
                    if (dialog.ShowDialog(form) == DialogResult.OK)
                    {
                        form.Run(() => shell.AddExistingItems(dialog.FileNames));
                        form.RefreshSolution();
                    }
                }
            });
            menu.Items.Add("Re&name", null, (s, e) =>
            {
                string path = solution.SelectedNode == null ? null : solution.SelectedNode.Tag as string;
                string[] name = path == null ? null : Ask(form, "Rename", "New name:", Path.GetFileName(path));
                if (name != null)
                {
                    form.Run(() => shell.Dte.Solution.FindProjectItem(path).Name = name[0]);
                    form.RefreshSolution();
                }
            });
            menu.Items.Add("Rename &Symbol...", null, (s, e) =>
            {
                string[] names = Ask(form, "Rename Symbol", "Old name (namespace or RQName):", shell.Dte.Project.Name, "New name:", "");
                if (names != null)
                {
                    form.Run(() => shell.RenameSymbol(names[0], names[1]));
                }
            });
            return menu;
        }

        /// <summary>Asks for values (pairs of label and default); null when cancelled.</summary>
        private static string[] Ask(IWin32Window owner, string title, params string[] labelsAndValues)
        {
            using (Form dialog = new Form { Text = title, Width = 500, Height = 90 + 50 * labelsAndValues.Length / 2, FormBorderStyle = FormBorderStyle.FixedDialog })
            {
                TextBox[] boxes = new TextBox[labelsAndValues.Length / 2];
                for (int i = 0; i < boxes.Length; i++)
                {
                    dialog.Controls.Add(new Label { Text = labelsAndValues[2 * i], Left = 10, Top = 10 + 50 * i, Width = 460 });
                    dialog.Controls.Add(boxes[i] = new TextBox { Text = labelsAndValues[2 * i + 1], Left = 10, Top = 30 + 50 * i, Width = 460 });
                }
                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Left = 310, Top = 10 + 50 * boxes.Length };
                Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 395, Top = ok.Top };
                dialog.Controls.Add(ok);
                dialog.Controls.Add(cancel);
                dialog.AcceptButton = ok;
                dialog.CancelButton = cancel;
                return dialog.ShowDialog(owner) == DialogResult.OK ? boxes.Select(b => b.Text).ToArray() : null;
            }
        }
    }
}
