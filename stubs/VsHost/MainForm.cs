// Stand-in for Visual Studio itself: its main window. It offers what Visual Studio offers the
// extension: the solution's files, opening and saving documents, the package's menu commands,
// its tool windows and option pages, Run Custom Tool, the output window, the error list and the
// Properties window.
using System;
using System.Collections;
using System.ComponentModel.Design;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell.Interop;

namespace VsHost
{
    public class MainForm : Form
    {
        private const uint OLECMDF_SUPPORTED = 1, OLECMDF_ENABLED = 2, OLECMDF_LATCHED = 4, OLECMDF_INVISIBLE = 16;
        private readonly VsShell shell;
        private readonly TreeView solution = new TreeView { Dock = DockStyle.Fill };
        private readonly TabControl documents = new TabControl { Dock = DockStyle.Fill };
        private readonly TextBox output = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false };
        private readonly ListBox errors = new ListBox { Dock = DockStyle.Fill };
        private readonly PropertiesWindow properties;
        private readonly ToolStripMenuItem commands = new ToolStripMenuItem("&Commands");
        private readonly ToolStripMenuItem view = new ToolStripMenuItem("&View");
        private readonly ToolStripMenuItem tools = new ToolStripMenuItem("&Tools");

        public MainForm(VsShell shell)
        {
            this.shell = shell;
            properties = new PropertiesWindow(() => ActiveFrame);
            Text = "VsHost - " + shell.Dte.Folder;
            Width = 1350;
            Height = 750;
            ToolStripMenuItem file = new ToolStripMenuItem("&File");
            file.DropDownItems.Add("&Open...", null, (s, e) => OpenWithDialog());
            file.DropDownItems.Add("&Save", null, (s, e) => Run(() => { if (shell.ActiveDocument != null) shell.SaveDocument(shell.ActiveDocument); }));
            file.DropDownItems.Add("Run Custom &Tool", null, (s, e) => Run(() => { shell.RunCustomTool(SelectedFile); RefreshSolution(); }));
            file.DropDownItems.Add("E&xit", null, (s, e) => Close());
            commands.DropDownOpening += (s, e) => ListCommands();
            view.DropDownOpening += (s, e) => ListToolWindows();
            tools.DropDownOpening += (s, e) => ListOptionPages();
            MenuStrip menu = new MenuStrip();
            menu.Items.AddRange(new ToolStripItem[] { file, commands, view, tools });
            TabControl bottom = new TabControl { Dock = DockStyle.Fill };
            bottom.TabPages.Add(new TabPage("Output") { Controls = { output } });
            bottom.TabPages.Add(new TabPage("Error List") { Controls = { errors } });
            SplitContainer right = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal };
            SplitContainer center = new SplitContainer { Dock = DockStyle.Fill };
            center.Panel1.Controls.Add(documents);
            center.Panel2.Controls.Add(new TabControl { Dock = DockStyle.Fill, TabPages = { new TabPage("Properties") { Controls = { properties } } } });
            right.Panel1.Controls.Add(center);
            right.Panel2.Controls.Add(bottom);
            SplitContainer main = new SplitContainer { Dock = DockStyle.Fill };
            main.Panel1.Controls.Add(solution);
            main.Panel1.Controls.Add(new ServerExplorer(shell) { Dock = DockStyle.Bottom, Height = 300 });
            main.Panel2.Controls.Add(right);
            Controls.Add(main);
            Controls.Add(menu);
            MainMenuStrip = menu;
            Load += (s, e) =>
            {
                main.SplitterDistance = 240;
                right.SplitterDistance = right.Height - 200;
                center.SplitterDistance = center.Width - 330;
            };
            documents.SelectedIndexChanged += (s, e) => Run(() => { if (ActiveFrame != null && ActiveFrame.Document != null) shell.ActivateDocument(ActiveFrame); });
            solution.NodeMouseDoubleClick += (s, e) => Run(() => shell.OpenDocument((string)e.Node.Tag));
            solution.ContextMenuStrip = ProjectCommands.Menu(this, shell, solution);
            shell.Window = this;
            shell.Log = Append;
            shell.ClearLog = output.Clear;
            shell.ShowErrors = lines => { errors.Items.Clear(); errors.Items.AddRange(lines.ToArray()); };
        }

        private WindowFrame ActiveFrame
        {
            get { return documents.SelectedTab == null ? null : documents.SelectedTab.Tag as WindowFrame; }
        }

        /// <summary>The file selected in the solution, else the active document's.</summary>
        private string SelectedFile
        {
            get { return solution.SelectedNode != null ? (string)solution.SelectedNode.Tag : ActiveFrame == null ? null : ActiveFrame.Document; }
        }

        private void Append(string text)
        {
            Console.Write(text);
            if (InvokeRequired)
            {
                BeginInvoke((Action<string>)Append, text);
                return;
            }
            output.AppendText(text.Replace("\r\n", "\n").Replace("\n", Environment.NewLine));
        }

        /// <summary>Runs a user's action; what it throws is reported in the output window and its message in a message box.</summary>
        public void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                shell.WriteLine(e.ToString());
                MessageBox.Show(this, e.Message, "Visual Studio", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>Shows the Properties window and gives it the focus.</summary>
        public void ShowProperties()
        {
            properties.Focus();
        }

        /// <summary>
        /// Ctrl+X, Ctrl+C, Ctrl+V and Del in a document or tool window run Cut, Copy, Paste and Delete through
        /// the window, then the package, as the menus do; in a text box the key edits the text.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Only these four keys are routed as commands here, and only to the active pane and
            // the packages; Visual Studio routes every key binding through its whole command
            // chain.
            int key = Array.IndexOf(new[] { Keys.Control | Keys.X, Keys.Control | Keys.C, Keys.Control | Keys.V, Keys.Delete }, keyData);
            Control focused = FromChildHandle(msg.HWnd);
            if (key < 0 || focused is TextBoxBase || documents.SelectedTab == null || !documents.SelectedTab.Contains(focused))
            {
                return base.ProcessCmdKey(ref msg, keyData);
            }
            CommandID id = new[] { StandardCommands.Cut, StandardCommands.Copy, StandardCommands.Paste, StandardCommands.Delete }[key];
            foreach (IOleCommandTarget target in new[] { ActiveFrame.Pane }.Concat(shell.Packages).OfType<IOleCommandTarget>())
            {
                Guid group = id.Guid;
                OLECMD[] status = { new OLECMD { cmdID = (uint)id.ID } };
                if (target.QueryStatus(ref group, 1, status, IntPtr.Zero) == 0 && (status[0].cmdf & OLECMDF_SUPPORTED) != 0)
                {
                    Run(() => { if ((status[0].cmdf & OLECMDF_ENABLED) != 0) target.Exec(ref group, (uint)id.ID, 0, IntPtr.Zero, IntPtr.Zero); });
                    break;
                }
            }
            return true;
        }

        private void OpenWithDialog()
        {
            using (OpenFileDialog dialog = new OpenFileDialog { InitialDirectory = shell.Dte.Folder })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    Run(() => shell.OpenDocument(dialog.FileName));
                }
            }
        }

        /// <summary>Lists the project's items, nested items under their parents.</summary>
        public void RefreshSolution()
        {
            solution.Nodes.Clear();
            TreeNode root = solution.Nodes.Add(shell.Dte.Project.Name);
            AddItems(root.Nodes, shell.Dte.Project.ProjectItems);
            TreeNode references = root.Nodes.Add("References");
            ((References)((LanguageProject)shell.Dte.Project.Object).References).Names.ForEach(n => references.Nodes.Add(n));
            solution.ExpandAll();
        }

        private static void AddItems(TreeNodeCollection nodes, EnvDTE.ProjectItems items)
        {
            foreach (EnvDTE.ProjectItem item in items)
            {
                TreeNode node = nodes.Add(item.Name);
                node.Tag = item.get_FileNames(0);
                AddItems(node.Nodes, item.ProjectItems);
            }
        }

        public void ShowFrame(WindowFrame frame, bool activate = true)
        {
            TabPage page = documents.TabPages.Cast<TabPage>().FirstOrDefault(p => p.Tag == frame);
            if (page == null)
            {
                page = new TabPage(frame.Caption) { Tag = frame };
                documents.TabPages.Add(page);
                Control control = frame.CreateControl(page);
                if (control != null)
                {
                    control.Dock = DockStyle.Fill;
                    page.Controls.Add(control);
                    CloseDropDowns(control);
                }
            }
            documents.SelectedTab = activate ? page : documents.SelectedTab;
            RefreshSolution();
        }

        /// <summary>A list dropped down before its window was shown closes once the window takes the focus, as on Windows.</summary>
        private static void CloseDropDowns(Control control)
        {
            ComboBox list = control as ComboBox;
            if (list != null && list.DroppedDown)
            {
                list.DroppedDown = false;
            }
            foreach (Control child in control.Controls)
            {
                CloseDropDowns(child);
            }
        }

        public void CloseFrame(WindowFrame frame)
        {
            TabPage page = documents.TabPages.Cast<TabPage>().FirstOrDefault(p => p.Tag == frame);
            if (page != null)
            {
                documents.TabPages.Remove(page);
            }
        }

        /// <summary>
        /// The commands of each package's menu command service that QueryStatus reports supported
        /// and visible, a submenu per command group, enabled and checked as QueryStatus reports;
        /// choosing one executes it through the active view, then the package.
        /// </summary>
        private void ListCommands()
        {
            commands.DropDownItems.Clear();
            foreach (IVsPackage package in shell.Packages)
            {
                MenuCommandService service = ((System.IServiceProvider)package).GetService(typeof(IMenuCommandService)) as MenuCommandService;
                foreach (MenuCommand command in service == null ? new MenuCommand[0] : AllCommands(service))
                {
                    CommandID id = command.CommandID;
                    OLECMD[] status = { new OLECMD { cmdID = (uint)id.ID } };
                    Guid group = id.Guid;
                    if (((IOleCommandTarget)package).QueryStatus(ref group, 1, status, IntPtr.Zero) != 0 || (status[0].cmdf & OLECMDF_SUPPORTED) == 0 || (status[0].cmdf & OLECMDF_INVISIBLE) != 0)
                    {
                        continue;
                    }
                    // A submenu per command-set guid stands in for the placements that Visual
                    // Studio takes from a package's registered command table.
                    string groupName = CommandNames.Group(id.Guid);
                    ToolStripMenuItem submenu = commands.DropDownItems.OfType<ToolStripMenuItem>().FirstOrDefault(i => i.Text == groupName) ?? (ToolStripMenuItem)commands.DropDownItems.Add(groupName);
                    ToolStripMenuItem item = (ToolStripMenuItem)submenu.DropDownItems.Add(CommandText(command));
                    item.Enabled = (status[0].cmdf & OLECMDF_ENABLED) != 0;
                    item.Checked = (status[0].cmdf & OLECMDF_LATCHED) != 0;
                    item.Click += (s, e) => Run(() => Execute((IOleCommandTarget)package, id));
                }
            }
        }

        private void Execute(IOleCommandTarget package, CommandID id)
        {
            Guid group = id.Guid;
            IOleCommandTarget view = ActiveFrame == null ? null : ActiveFrame.Pane as IOleCommandTarget;
            if (view == null || view.Exec(ref group, (uint)id.ID, 0, IntPtr.Zero, IntPtr.Zero) != 0)
            {
                // Only the active pane and then the issuing package are tried; Visual Studio's
                // command routing also passes through other targets such as the project hierarchy
                // and the shell.
                System.Runtime.InteropServices.Marshal.ThrowExceptionForHR(package.Exec(ref group, (uint)id.ID, 0, IntPtr.Zero, IntPtr.Zero));
            }
        }

        /// <summary>A command's menu text: its Text, else its id's name.</summary>
        public static string CommandText(MenuCommand command)
        {
            return CommandNames.Name(command);
        }

        /// <summary>The commands a menu command service holds (its command table, read as the shell reads its menus).</summary>
        public static MenuCommand[] AllCommands(MenuCommandService service)
        {
            // Commands are read by reflection from the service's private fields, whereas Visual
            // Studio builds its menus from the command table a package registers, so a command
            // added to the service but missing from that table shows here and not there.
            return service == null ? new MenuCommand[0] : typeof(MenuCommandService).GetFields(BindingFlags.NonPublic | BindingFlags.Instance)
                .Select(f => f.GetValue(service)).OfType<IDictionary>()
                .SelectMany(d => d.Values.Cast<object>())
                .SelectMany(v => v is MenuCommand ? new[] { (MenuCommand)v } : (v as IEnumerable ?? new object[0]).OfType<MenuCommand>())
                .ToArray();
        }

        /// <summary>Each registered tool window: the package creates it, its frame is shown.</summary>
        private void ListToolWindows()
        {
            view.DropDownItems.Clear();
            foreach (IVsPackage package in shell.Packages)
            {
                foreach (Attribute registration in VsShell.Registrations(package, "ProvideToolWindowAttribute"))
                {
                    Type toolType = (Type)VsShell.Value(registration, "ToolType");
                    view.DropDownItems.Add(toolType.Name, null, (s, e) => Run(() =>
                    {
                        Guid slot = toolType.GUID;
                        IVsToolWindowFactory factory = package as IVsToolWindowFactory;
                        // The stub calls the package's factory, or CreateTool, itself and then
                        // looks the frame up without asking for creation; Visual Studio creates a
                        // missing tool window from inside FindToolWindow when asked to.
                        System.Runtime.InteropServices.Marshal.ThrowExceptionForHR(factory != null ? factory.CreateToolWindow(ref slot, 0) : package.CreateTool(ref slot));
                        IVsWindowFrame frame;
                        System.Runtime.InteropServices.Marshal.ThrowExceptionForHR(((IVsUIShell)shell).FindToolWindow(0, ref slot, out frame));
                        frame.Show();
                    }));
                }
            }
        }

        /// <summary>Each registered options page: its window from the package, saved on OK.</summary>
        private void ListOptionPages()
        {
            tools.DropDownItems.Clear();
            foreach (IVsPackage package in shell.Packages)
            {
                foreach (Attribute registration in VsShell.Registrations(package, "ProvideOptionPageAttribute"))
                {
                    Type pageType = (Type)VsShell.Value(registration, "PageType");
                    string name = VsShell.Value(registration, "CategoryName") + "." + VsShell.Value(registration, "PageName");
                    tools.DropDownItems.Add("Options: " + name, null, (s, e) => Run(() => ShowOptionPage(package, pageType, name)));
                }
            }
        }

        private void ShowOptionPage(IVsPackage package, Type pageType, string name)
        {
            Guid guid = pageType.GUID;
            VSPROPSHEETPAGE[] sheet = new VSPROPSHEETPAGE[1];
            System.Runtime.InteropServices.Marshal.ThrowExceptionForHR(package.GetPropertyPage(ref guid, sheet));
            object page;
            package.GetAutomationObject(name, out page);
            using (Form dialog = new Form { Text = "Options - " + name, Width = 600, Height = 450 })
            {
                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
                Control control = Control.FromHandle(sheet[0].hwndDlg);
                control.Dock = DockStyle.Fill;
                dialog.Controls.Add(control);
                dialog.Controls.Add(ok);
                dialog.AcceptButton = ok;
                if (dialog.ShowDialog(this) == DialogResult.OK && page != null)
                {
                    // SaveSettingsToStorage is invoked directly on OK, so an override of the
                    // page's OnApply, which Visual Studio's Options dialog runs and which can
                    // cancel the save, is skipped here; the dialog also has no Apply step.
                    page.GetType().GetMethod("SaveSettingsToStorage").Invoke(page, null);
                }
                dialog.Controls.Remove(control);
            }
        }
    }
}
