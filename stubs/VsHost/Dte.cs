// Stand-in for Visual Studio itself: the automation model (EnvDTE). The solution is a folder on
// disk holding one C# project (Visual Basic when the folder holds a *.vbproj); at start its items
// are the folder's files (ProjectCommands.cs), and files added through ProjectItems land in the
// project (nested under an item when added to that item's ProjectItems) and show in the solution tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using IOleServiceProvider = Microsoft.VisualStudio.OLE.Interop.IServiceProvider;

namespace VsHost
{
    /// <summary>The application object handed to the add-in; also the shell's OLE service provider.</summary>
    public class Dte : EnvDTE80.DTE2, IOleServiceProvider
    {
        private readonly VsShell shell;

        public Dte(VsShell shell, string folder)
        {
            this.shell = shell;
            Folder = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar);
            Project = new Project(this, shell);
            Solution = new Solution(this);
        }

        public string Folder { get; private set; }

        public Project Project { get; private set; }

        public EnvDTE.Solution Solution { get; private set; }

        public EnvDTE.DTE DTE => this;

        public EnvDTE.DTE Application => this;

        public string Name => "Microsoft Visual Studio";

        /// <summary>
        /// The version is fixed at "10.0" in this stub, whereas the real DTE.Version reports the
        /// version of the running Visual Studio instance.
        /// </summary>
        public string Version => "10.0";

        public string RegistryRoot => VsShell.RegistryRoot;

        /// <summary>
        /// Always the single project here, whatever is selected; the real ActiveSolutionProjects
        /// returns the projects selected in Solution Explorer.
        /// </summary>
        public object ActiveSolutionProjects => new object[] { Project };

        int IOleServiceProvider.QueryService(ref Guid guidService, ref Guid riid, out IntPtr ppvObject)
        {
            return ((IOleServiceProvider)shell).QueryService(ref guidService, ref riid, out ppvObject);
        }

        public void Quit() => throw new NotImplementedException();
        public object GetObject(string Name) => throw new NotImplementedException();
        public EnvDTE.Window OpenFile(string ViewKind, string FileName) => throw new NotImplementedException();
        public void ExecuteCommand(string CommandName, string CommandArgs) => throw new NotImplementedException();
        public EnvDTE.wizardResult LaunchWizard(string VSZFile, ref object[] ContextParams) => throw new NotImplementedException();
        public string SatelliteDllPath(string Path, string Name) => throw new NotImplementedException();
        public uint GetThemeColor(EnvDTE80.vsThemeColors Element) => throw new NotImplementedException();
        public string FileName { get => throw new NotImplementedException(); }
        public object CommandBars { get => throw new NotImplementedException(); }
        public EnvDTE.Windows Windows { get => throw new NotImplementedException(); }
        public EnvDTE.Events Events { get => throw new NotImplementedException(); }
        public EnvDTE.AddIns AddIns { get => throw new NotImplementedException(); }
        public EnvDTE.Window MainWindow { get => throw new NotImplementedException(); }
        public EnvDTE.Window ActiveWindow { get => throw new NotImplementedException(); }
        public EnvDTE.vsDisplay DisplayMode { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public EnvDTE.Commands Commands { get => throw new NotImplementedException(); }
        public EnvDTE.Properties get_Properties(string Category, string Page) => throw new NotImplementedException();
        public EnvDTE.SelectedItems SelectedItems { get => throw new NotImplementedException(); }
        public string CommandLineArguments { get => throw new NotImplementedException(); }
        public bool get_IsOpenFile(string ViewKind, string FileName) => throw new NotImplementedException();
        public int LocaleID { get => throw new NotImplementedException(); }
        public EnvDTE.WindowConfigurations WindowConfigurations { get => throw new NotImplementedException(); }
        public EnvDTE.Documents Documents { get => throw new NotImplementedException(); }
        /// <summary>The document of the active document window, null when none is active.</summary>
        public EnvDTE.Document ActiveDocument => shell.ActiveDocument == null ? null : new Document(shell, shell.ActiveDocument);
        public EnvDTE.Globals Globals { get => throw new NotImplementedException(); }
        public EnvDTE.StatusBar StatusBar { get => throw new NotImplementedException(); }
        public string FullName { get => throw new NotImplementedException(); }
        public bool UserControl { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public EnvDTE.ObjectExtenders ObjectExtenders { get => throw new NotImplementedException(); }
        public EnvDTE.Find Find { get => throw new NotImplementedException(); }
        public EnvDTE.vsIDEMode Mode { get => throw new NotImplementedException(); }
        public EnvDTE.ItemOperations ItemOperations { get => throw new NotImplementedException(); }
        public EnvDTE.UndoContext UndoContext { get => throw new NotImplementedException(); }
        public EnvDTE.Macros Macros { get => throw new NotImplementedException(); }
        public EnvDTE.DTE MacrosIDE { get => throw new NotImplementedException(); }
        public EnvDTE.ContextAttributes ContextAttributes { get => throw new NotImplementedException(); }
        public EnvDTE.SourceControl SourceControl { get => throw new NotImplementedException(); }
        public bool SuppressUI { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public EnvDTE.Debugger Debugger { get => throw new NotImplementedException(); }
        public string Edition { get => throw new NotImplementedException(); }
        public EnvDTE80.ToolWindows ToolWindows { get => throw new NotImplementedException(); }
    }

    public class Solution : EnvDTE.Solution
    {
        private readonly Dte dte;

        public Solution(Dte dte)
        {
            this.dte = dte;
        }

        public string FullName => Path.Combine(dte.Folder, dte.Project.Name + ".sln");

        public string FileName => FullName;

        /// <summary>
        /// A solution always counts as open here, and always holds exactly one project; in Visual
        /// Studio, IsOpen is false when no solution is loaded, and Count follows the projects
        /// actually in the solution.
        /// </summary>
        public bool IsOpen => true;

        public int Count => 1;

        public EnvDTE.DTE DTE => dte;

        public EnvDTE.DTE Parent => dte;

        public EnvDTE.Projects Projects => new Projects(dte);

        public EnvDTE.Project Item(object index) => Projects.Item(index);

        public IEnumerator GetEnumerator() => Projects.GetEnumerator();

        public EnvDTE.ProjectItem FindProjectItem(string FileName) => dte.Project.Find(Path.GetFullPath(FileName));

        public void SaveAs(string FileName) => throw new NotImplementedException();
        public EnvDTE.Project AddFromTemplate(string FileName, string Destination, string ProjectName, bool Exclusive) => throw new NotImplementedException();
        public EnvDTE.Project AddFromFile(string FileName, bool Exclusive) => throw new NotImplementedException();
        public void Open(string FileName) => throw new NotImplementedException();
        public void Close(bool SaveFirst) => throw new NotImplementedException();
        public void Remove(EnvDTE.Project proj) => throw new NotImplementedException();
        public void Create(string Destination, string Name) => throw new NotImplementedException();
        public string ProjectItemsTemplatePath(string ProjectKind) => throw new NotImplementedException();
        public EnvDTE.Properties Properties { get => throw new NotImplementedException(); }
        public bool IsDirty { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public string get_TemplatePath(string ProjectType) => throw new NotImplementedException();
        public bool Saved { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public EnvDTE.Globals Globals { get => throw new NotImplementedException(); }
        public EnvDTE.AddIns AddIns { get => throw new NotImplementedException(); }
        public object get_Extender(string ExtenderName) => throw new NotImplementedException();
        public object ExtenderNames { get => throw new NotImplementedException(); }
        public string ExtenderCATID { get => throw new NotImplementedException(); }
        public EnvDTE.SolutionBuild SolutionBuild { get => throw new NotImplementedException(); }
    }

    public class Projects : EnvDTE.Projects
    {
        private readonly Dte dte;

        public Projects(Dte dte)
        {
            this.dte = dte;
        }

        public int Count => 1;

        public EnvDTE.DTE DTE => dte;

        public EnvDTE.DTE Parent => dte;

        public EnvDTE.Project Item(object index)
        {
            if (Equals(index, 1) || Equals(index, dte.Project.Name) || Equals(index, dte.Project.UniqueName))
            {
                return dte.Project;
            }
            throw new ArgumentException("No project " + index + ".");
        }

        public IEnumerator GetEnumerator() => new[] { dte.Project }.GetEnumerator();

        public EnvDTE.Properties Properties { get => throw new NotImplementedException(); }
        public string Kind { get => throw new NotImplementedException(); }
    }

    /// <summary>A C# or Visual Basic project over the solution folder; its items are added at start (VsShell.AddFolderItems).</summary>
    public partial class Project : EnvDTE.Project
    {
        private readonly Dte dte;
        private readonly ProjectItems items;

        public Project(Dte dte, VsShell shell)
        {
            this.dte = dte;
            Shell = shell;
            Name = Path.GetFileName(dte.Folder);
            IsVisualBasic = Directory.GetFiles(dte.Folder, "*.vbproj").Length > 0;
            Hierarchy = new ProjectHierarchy(this);
            Object = new LanguageProject();
            items = new ProjectItems(this, this);
            Properties = new Properties(this, new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
            {
                { "FullPath", dte.Folder + Path.DirectorySeparatorChar }, { "AssemblyName", Name }, { "RootNamespace", Name }, { "DefaultNamespace", Name },
            });
        }

        internal VsShell Shell { get; private set; }

        public ProjectHierarchy Hierarchy { get; private set; }

        public string Name { get; set; }

        public string FullName => Path.Combine(dte.Folder, UniqueName);

        public string FileName => FullName;

        public string UniqueName => Name + (IsVisualBasic ? ".vbproj" : ".csproj");

        public string Kind => IsVisualBasic ? VisualBasicKind : CSharpKind;

        public EnvDTE.DTE DTE => dte;

        public EnvDTE.Projects Collection => dte.Solution.Projects;

        public EnvDTE.ProjectItems ProjectItems => items;

        public EnvDTE.Properties Properties { get; private set; }

        /// <summary>The item of this file, at any depth.</summary>
        public ProjectItem Find(string path)
        {
            return items.All().FirstOrDefault(i => string.Equals(i.Path, path, StringComparison.OrdinalIgnoreCase));
        }

        public void SaveAs(string NewFileName) => throw new NotImplementedException();
        public void Save(string FileName) => throw new NotImplementedException();
        public void Delete() => throw new NotImplementedException();
        public bool IsDirty { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        /// <summary>The project's language object (VSLangProj.VSProject).</summary>
        public object Object { get; private set; }

        public object get_Extender(string ExtenderName) => throw new NotImplementedException();
        public object ExtenderNames { get => throw new NotImplementedException(); }
        public string ExtenderCATID { get => throw new NotImplementedException(); }
        public bool Saved { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public EnvDTE.ConfigurationManager ConfigurationManager { get => throw new NotImplementedException(); }
        public EnvDTE.Globals Globals { get => throw new NotImplementedException(); }
        public EnvDTE.ProjectItem ParentProjectItem { get => throw new NotImplementedException(); }
        public EnvDTE.CodeModel CodeModel { get => throw new NotImplementedException(); }
    }

    /// <summary>The C# project's language object: its references are kept in memory.</summary>
    public class LanguageProject : VSLangProj.VSProject
    {
        public LanguageProject()
        {
            References = new References();
        }

        public VSLangProj.References References { get; private set; }

        public VSLangProj.BuildManager BuildManager { get => throw new NotImplementedException(); }
        public EnvDTE.DTE DTE { get => throw new NotImplementedException(); }
        public EnvDTE.Project Project { get => throw new NotImplementedException(); }
        public EnvDTE.ProjectItem WebReferencesFolder { get => throw new NotImplementedException(); }
        public string TemplatePath { get => throw new NotImplementedException(); }
        public bool WorkOffline { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public VSLangProj.Imports Imports { get => throw new NotImplementedException(); }
        public VSLangProj.VSProjectEvents Events { get => throw new NotImplementedException(); }
        public EnvDTE.ProjectItem CreateWebReferencesFolder() => throw new NotImplementedException();
        public EnvDTE.ProjectItem AddWebReference(string bstrUrl) => throw new NotImplementedException();
        public void Refresh() => throw new NotImplementedException();
        public void CopyProject(string bstrDestFolder, string bstrDestUNCPath, VSLangProj.prjCopyProjectOption copyProjectOption, string bstrUsername, string bstrPassword) => throw new NotImplementedException();
        public void Exec(VSLangProj.prjExecCommand command, int bSuppressUI, object varIn, out object pVarOut) => throw new NotImplementedException();
        public void GenerateKeyPairFiles(string strPublicPrivateFile, string strPublicOnlyFile) => throw new NotImplementedException();
        public string GetUniqueFilename(object pDispatch, string bstrRoot, string bstrDesiredExt) => throw new NotImplementedException();
    }

    /// <summary>The project's references: the assembly names or paths added.</summary>
    public class References : VSLangProj.References
    {
        public List<string> Names { get; } = new List<string>();

        /// <summary>
        /// The path is kept only as a string and is added once, even when the same string is given
        /// twice; the real References.Add resolves the assembly.
        /// </summary>
        public VSLangProj.Reference Add(string bstrPath)
        {
            if (!Names.Contains(bstrPath))
            {
                Names.Add(bstrPath);
            }
            // This stub returns null, unlike VSLangProj, which returns the Reference object it
            // created, so a caller can't read the new reference's properties from the result.
            return null;
        }

        /// <summary>
        /// The enumerator yields the stored name or path strings, whereas the real References
        /// collection enumerates VSLangProj.Reference objects; code that casts each element to
        /// Reference fails here.
        /// </summary>
        public IEnumerator GetEnumerator() => Names.GetEnumerator();

        public VSLangProj.Reference Item(object index) => throw new NotImplementedException();
        public VSLangProj.Reference Find(string bstrIdentity) => throw new NotImplementedException();
        public VSLangProj.Reference AddActiveX(string bstrTypeLibGuid, int lMajorVer, int lMinorVer, int lLocaleId, string bstrWrapperTool) => throw new NotImplementedException();
        public VSLangProj.Reference AddProject(EnvDTE.Project pProject) => throw new NotImplementedException();
        public EnvDTE.DTE DTE { get => throw new NotImplementedException(); }
        public object Parent { get => throw new NotImplementedException(); }
        public EnvDTE.Project ContainingProject { get => throw new NotImplementedException(); }
        public int Count { get => throw new NotImplementedException(); }
    }

    /// <summary>The items of the project or, nested, of one item.</summary>
    public class ProjectItems : EnvDTE.ProjectItems
    {
        private readonly Project project;

        public ProjectItems(Project project, object parent)
        {
            this.project = project;
            Parent = parent;
        }

        internal List<ProjectItem> List { get; } = new List<ProjectItem>();

        public object Parent { get; private set; }

        public int Count => List.Count;

        public EnvDTE.Project ContainingProject => project;

        public EnvDTE.DTE DTE => project.DTE;

        public string Kind => "{6BB5F8EF-4483-11D3-8BCF-00C04F8EC28C}";

        internal IEnumerable<ProjectItem> All()
        {
            return List.SelectMany(i => new[] { i }.Concat(i.Children.All()));
        }

        public EnvDTE.ProjectItem Item(object index)
        {
            ProjectItem item = index is int ? List.ElementAtOrDefault((int)index - 1) : List.FirstOrDefault(i => string.Equals(i.Name, index as string, StringComparison.OrdinalIgnoreCase));
            if (item == null)
            {
                throw new ArgumentException("No item " + index + ".");
            }
            return item;
        }

        public IEnumerator GetEnumerator() => List.ToArray().GetEnumerator();

        /// <summary>
        /// Adds the file here: an item of the project elsewhere moves here (it becomes nested), a
        /// new one is announced to the track-project-documents sinks; the solution tree shows it.
        /// </summary>
        public EnvDTE.ProjectItem AddFromFile(string FileName)
        {
            string path = Path.GetFullPath(FileName);
            ProjectItem existing = project.Find(path);
            if (existing != null && existing.Collection == this)
            {
                return existing;
            }
            if (existing != null)
            {
                ((ProjectItems)existing.Collection).List.Remove(existing);
            }
            ProjectItem item = new ProjectItem(project, this, path);
            List.Add(item);
            if (existing == null)
            {
                project.Shell.OnAfterAddFiles(new[] { path });
            }
            project.Shell.Window?.RefreshSolution();
            return item;
        }

        public EnvDTE.ProjectItem AddFromTemplate(string FileName, string Name) => throw new NotImplementedException();
        public EnvDTE.ProjectItem AddFromDirectory(string Directory) => throw new NotImplementedException();
        public EnvDTE.ProjectItem AddFolder(string Name, string Kind) => throw new NotImplementedException();
        public EnvDTE.ProjectItem AddFromFileCopy(string FilePath) => throw new NotImplementedException();
    }

    /// <summary>A file of the project, with the properties the project system keeps for it.</summary>
    public class ProjectItem : EnvDTE.ProjectItem
    {
        private readonly Project project;
        private readonly Dictionary<string, object> properties;

        public ProjectItem(Project project, ProjectItems collection, string path)
        {
            this.project = project;
            Collection = collection;
            Children = new ProjectItems(project, this);
            // BuildAction holds a prjBuildAction value: 1 compiles the file, 0 leaves it out.
            properties = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
            {
                { "FullPath", path }, { "FileName", System.IO.Path.GetFileName(path) }, { "CustomTool", "" }, { "CustomToolNamespace", "" }, { "SubType", "" },
                { "BuildAction", path.EndsWith(project.IsVisualBasic ? ".vb" : ".cs", StringComparison.OrdinalIgnoreCase) ? 1 : 0 }, { "CopyToOutputDirectory", 0u },
            };
            Properties = new Properties(this, properties);
        }

        public string Path => (string)properties["FullPath"];

        internal ProjectItems Children { get; private set; }

        /// <summary>Renaming the item renames its file and is announced to the track-project-documents sinks.</summary>
        public string Name
        {
            get { return System.IO.Path.GetFileName(Path); }
            set
            {
                string oldPath = Path;
                string newPath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(oldPath), value);
                File.Move(oldPath, newPath);
                properties["FullPath"] = newPath;
                properties["FileName"] = value;
                project.Shell.OnAfterRenameFile(oldPath, newPath);
            }
        }

        public short FileCount => 1;

        public string get_FileNames(short index) => Path;

        public EnvDTE.ProjectItems Collection { get; private set; }

        public EnvDTE.ProjectItems ProjectItems => Children;

        public EnvDTE.Properties Properties { get; private set; }

        public EnvDTE.Project ContainingProject => project;

        public EnvDTE.DTE DTE => project.DTE;

        public string Kind => "{6BB5F8EE-4483-11D3-8BCF-00C04F8EC28C}";

        public object Object { get => throw new NotImplementedException(); }

        /// <summary>Takes the item (and its nested items) out of the project.</summary>
        public void Remove() => ((ProjectItems)Collection).List.Remove(this);

        /// <summary>Takes the item out of the project and deletes its file.</summary>
        public void Delete()
        {
            Remove();
            File.Delete(Path);
        }

        public bool SaveAs(string NewFileName) => throw new NotImplementedException();
        /// <summary>Opens the file in its editor, a code file in a text window, without showing it; the window is not handed out.</summary>
        public EnvDTE.Window Open(string ViewKind)
        {
            // The file is opened without being shown, and the method returns null. The real
            // ProjectItem.Open returns the Window it opened, so a caller can't then call Activate
            // or set Visible on the result.
            project.Shell.OpenDocument(Path, false);
            return null;
        }

        public void ExpandView() => throw new NotImplementedException();
        public void Save(string FileName) => throw new NotImplementedException();
        public bool IsDirty { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public bool get_IsOpen(string ViewKind) => throw new NotImplementedException();
        public object get_Extender(string ExtenderName) => throw new NotImplementedException();
        public object ExtenderNames { get => throw new NotImplementedException(); }
        public string ExtenderCATID { get => throw new NotImplementedException(); }
        public bool Saved { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public EnvDTE.ConfigurationManager ConfigurationManager { get => throw new NotImplementedException(); }
        /// <summary>A C# file's code model (CodeModel.cs); other files have none.</summary>
        public EnvDTE.FileCodeModel FileCodeModel => Path.EndsWith(".cs", StringComparison.OrdinalIgnoreCase) ? new VsHost.FileCodeModel(this) : null;
        public EnvDTE.Document Document { get => throw new NotImplementedException(); }
        public EnvDTE.Project SubProject { get => throw new NotImplementedException(); }
    }

    /// <summary>A property bag over a dictionary; an unknown name is an error, as in the project system.</summary>
    public class Properties : EnvDTE.Properties
    {
        private readonly Dictionary<string, object> values;

        public Properties(object parent, Dictionary<string, object> values)
        {
            Parent = parent;
            this.values = values;
        }

        public object Parent { get; private set; }

        public int Count => values.Count;

        public EnvDTE.Property Item(object index)
        {
            string name = index is int ? values.Keys.ElementAtOrDefault((int)index - 1) : index as string;
            if (name == null || !values.ContainsKey(name))
            {
                throw new ArgumentException("No property " + index + ".");
            }
            return new Property(this, name);
        }

        public IEnumerator GetEnumerator() => values.Keys.Select(k => new Property(this, k)).ToArray().GetEnumerator();

        internal Dictionary<string, object> Values => values;

        public object Application { get => throw new NotImplementedException(); }
        public EnvDTE.DTE DTE { get => throw new NotImplementedException(); }
    }

    public class Property : EnvDTE.Property
    {
        private readonly Properties collection;

        public Property(Properties collection, string name)
        {
            this.collection = collection;
            Name = name;
        }

        public string Name { get; private set; }

        public object Value
        {
            get { return collection.Values[Name]; }
            set { collection.Values[Name] = value; }
        }

        public void let_Value(object lppvReturn) => Value = lppvReturn;

        public EnvDTE.Properties Collection => collection;

        public EnvDTE.Properties Parent => collection;

        public object get_IndexedValue(object Index1, object Index2, object Index3, object Index4) => throw new NotImplementedException();
        public void set_IndexedValue(object Index1, object Index2, object Index3, object Index4, object value) => throw new NotImplementedException();
        public short NumIndices { get => throw new NotImplementedException(); }
        public object Application { get => throw new NotImplementedException(); }
        public object Object { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public EnvDTE.DTE DTE { get => throw new NotImplementedException(); }
    }

    /// <summary>An open document: its file and saving it; the rest is not offered.</summary>
    public class Document : EnvDTE.Document
    {
        private readonly VsShell shell;
        private readonly WindowFrame frame;

        public Document(VsShell shell, WindowFrame frame)
        {
            this.shell = shell;
            this.frame = frame;
        }

        public string FullName => frame.Document;

        public string Name => Path.GetFileName(frame.Document);

        string EnvDTE.Document.Path => Path.GetDirectoryName(frame.Document);

        /// <summary>Saves the document to its file; another file name is not offered.</summary>
        public EnvDTE.vsSaveStatus Save(string FileName = "")
        {
            if (!string.IsNullOrEmpty(FileName) && Path.GetFullPath(FileName) != frame.Document)
            {
                // Saving under another file name throws here, whereas the real Document.Save
                // writes the document to that file. An empty or matching name saves in place.
                throw new NotImplementedException();
            }
            shell.SaveDocument(frame);
            return EnvDTE.vsSaveStatus.vsSaveSucceeded;
        }

        public void Activate() => throw new NotImplementedException();
        public void ClearBookmarks() => throw new NotImplementedException();
        public void Close(EnvDTE.vsSaveChanges Save) => throw new NotImplementedException();
        public bool MarkText(string Pattern, int Flags) => throw new NotImplementedException();
        public EnvDTE.Window NewWindow() => throw new NotImplementedException();
        public object Object(string ModelKind) => throw new NotImplementedException();
        public void PrintOut() => throw new NotImplementedException();
        public bool Redo() => throw new NotImplementedException();
        public bool ReplaceText(string FindText, string ReplaceText, int Flags) => throw new NotImplementedException();
        public bool Undo() => throw new NotImplementedException();
        public EnvDTE.Window ActiveWindow { get => throw new NotImplementedException(); }
        public EnvDTE.Documents Collection { get => throw new NotImplementedException(); }
        public EnvDTE.DTE DTE { get => throw new NotImplementedException(); }
        public object get_Extender(string ExtenderName) => throw new NotImplementedException();
        public string ExtenderCATID { get => throw new NotImplementedException(); }
        public object ExtenderNames { get => throw new NotImplementedException(); }
        public int IndentSize { get => throw new NotImplementedException(); }
        public string Kind { get => throw new NotImplementedException(); }
        public string Language { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public EnvDTE.ProjectItem ProjectItem { get => throw new NotImplementedException(); }
        public bool ReadOnly { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public bool Saved { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public object Selection { get => throw new NotImplementedException(); }
        public int TabSize { get => throw new NotImplementedException(); }
        public string Type { get => throw new NotImplementedException(); }
        public EnvDTE.Windows Windows { get => throw new NotImplementedException(); }
    }
}
