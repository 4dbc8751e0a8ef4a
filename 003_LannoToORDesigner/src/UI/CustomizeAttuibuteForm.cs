/*
 * Shows a dialog for picking attribute classes from a set of assemblies and saves the picks to
 * AssemblyList.xml in the install folder. The constructor reads that XML into a three-level tree
 * of assembly, namespace and class nodes. If the file does not exist yet, a default is written
 * first, listing the public concrete attribute types of the DataAnnotations assembly. The user
 * checks classes by clicking state images or pressing Space, removes nodes with Delete, and adds
 * assemblies through the Visual Studio component selector. On OK, each checked class is passed to
 * a source generator and the XML is rewritten from the tree. Static readers let other code load
 * the saved assemblies and types without opening the dialog.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Linq;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using System.ComponentModel.DataAnnotations;
using Microsoft.VisualStudio.Shell.Interop;
using System.Collections.Generic;

namespace LannoTo.ORDesigner.UI
{
    /// <summary>
    /// The tree's node types, their image indexes and the XML layout are all defined inside this
    /// class, so a change to one usually needs matching changes in the others.
    /// </summary>
    public class CustomizeAttuibuteForm : Form
    {
        /// <summary>
        /// These indexes refer to positions in imageList1, whose key names are assigned in that
        /// same order in InitializeComponent; reordering the images means changing these values.
        /// </summary>
        private const int AssemblyImageIndex = 0;
        private const int NamespaceImageIndex = 1;
        private const int ClassImageIndex = 2;
        private const int AssemblyUnloadImageIndex = 3;

        /// <summary>
        /// These are state image indexes into imageList2, which drives the tri-state look of
        /// namespace nodes. CheckedImageIndex marks a partly checked namespace, and
        /// CheckedAllImageIndex marks a fully checked one.
        /// </summary>
        private const int UnCheckImageIndex = 0;
        private const int CheckedAllImageIndex = 1;
        private const int CheckedImageIndex = 2;

        private IContainer components;
        private Panel panel1;
        private TreeView treeView1;
        private Button btnCancle;
        private Button btnOK;
        private Button btnAddAssembly;
        private ImageList imageList1;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem expandAllToolStripMenuItem;
        private ToolStripMenuItem collapseAllToolStripMenuItem;
        private ImageList imageList2;

        /// <summary>
        /// The saved selection is loaded into the tree as soon as the controls exist, so the dialog
        /// opens with the previous choices already checked.
        /// </summary>
        public CustomizeAttuibuteForm()
        {
            InitializeComponent();
            treeView1.Nodes.Clear();
            LoadFromXml();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Besides building the controls, this binds Location and ClientSize to the application
        /// settings with OnPropertyChanged updates, so moving or resizing the dialog updates the
        /// stored values. The tree uses imageList1 for node icons and imageList2 for state images.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CustomizeAttuibuteForm));
            panel1 = new Panel();
            btnCancle = new Button();
            btnAddAssembly = new Button();
            btnOK = new Button();
            treeView1 = new TreeView();
            contextMenuStrip1 = new ContextMenuStrip(components);
            expandAllToolStripMenuItem = new ToolStripMenuItem();
            collapseAllToolStripMenuItem = new ToolStripMenuItem();
            imageList1 = new ImageList(components);
            imageList2 = new ImageList(components);
            panel1.SuspendLayout();
            contextMenuStrip1.SuspendLayout();
            SuspendLayout();
            // panel1
            panel1.Controls.Add(btnCancle);
            panel1.Controls.Add(btnAddAssembly);
            panel1.Controls.Add(btnOK);
            panel1.Dock = DockStyle.Bottom;
            panel1.Location = new Point(10, 275);
            panel1.Name = "panel1";
            panel1.Size = new Size(372, 41);
            panel1.TabIndex = 0;
            // btnCancle
            btnCancle.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnCancle.DialogResult = DialogResult.Cancel;
            btnCancle.Location = new Point(297, 10);
            btnCancle.Name = "btnCancle";
            btnCancle.Size = new Size(75, 23);
            btnCancle.TabIndex = 0;
            btnCancle.Text = "&Cancle";
            btnCancle.UseVisualStyleBackColor = true;
            // btnAddAssembly
            btnAddAssembly.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btnAddAssembly.Location = new Point(0, 10);
            btnAddAssembly.Name = "btnAddAssembly";
            btnAddAssembly.Size = new Size(100, 23);
            btnAddAssembly.TabIndex = 0;
            btnAddAssembly.Text = "&Add Assembly";
            btnAddAssembly.UseVisualStyleBackColor = true;
            btnAddAssembly.Click += new EventHandler(btnAddAssembly_Click);
            // btnOK
            btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnOK.Location = new Point(216, 10);
            btnOK.Name = "btnOK";
            btnOK.Size = new Size(75, 23);
            btnOK.TabIndex = 0;
            btnOK.Text = "&OK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += new EventHandler(btnOK_Click);
            // treeView1
            treeView1.ContextMenuStrip = contextMenuStrip1;
            treeView1.Dock = DockStyle.Fill;
            treeView1.ImageIndex = 0;
            treeView1.ImageList = imageList1;
            treeView1.Location = new Point(10, 10);
            treeView1.Name = "treeView1";
            treeView1.SelectedImageIndex = 0;
            treeView1.Size = new Size(372, 265);
            treeView1.StateImageList = imageList2;
            treeView1.TabIndex = 1;
            treeView1.KeyDown += new KeyEventHandler(treeView1_KeyDown);
            treeView1.Click += new EventHandler(treeView1_Click);
            // contextMenuStrip1
            contextMenuStrip1.Items.AddRange(new ToolStripItem[] { expandAllToolStripMenuItem, collapseAllToolStripMenuItem });
            contextMenuStrip1.Name = "contextMenuStrip1";
            contextMenuStrip1.Size = new Size(141, 48);
            // expandAllToolStripMenuItem
            expandAllToolStripMenuItem.Name = "expandAllToolStripMenuItem";
            expandAllToolStripMenuItem.Size = new Size(140, 22);
            expandAllToolStripMenuItem.Text = "&ExpandAll";
            expandAllToolStripMenuItem.Click += new EventHandler(expandAllToolStripMenuItem_Click);
            // collapseAllToolStripMenuItem
            collapseAllToolStripMenuItem.Name = "collapseAllToolStripMenuItem";
            collapseAllToolStripMenuItem.Size = new Size(140, 22);
            collapseAllToolStripMenuItem.Text = "&CollapseAll";
            collapseAllToolStripMenuItem.Click += new EventHandler(collapseAllToolStripMenuItem_Click);
            // imageList1
            imageList1.ImageStream = (ImageListStreamer)resources.GetObject("imageList1.ImageStream");
            imageList1.TransparentColor = Color.Transparent;
            imageList1.Images.SetKeyName(0, "AssemblySmallIcon.jpg");
            imageList1.Images.SetKeyName(1, "NamespaceSmallIcon.jpg");
            imageList1.Images.SetKeyName(2, "ClassSmallIcon.jpg");
            imageList1.Images.SetKeyName(3, "AssemblyUnload.jpg");
            // imageList2
            imageList2.ImageStream = (ImageListStreamer)resources.GetObject("imageList2.ImageStream");
            imageList2.TransparentColor = Color.Transparent;
            imageList2.Images.SetKeyName(0, "CheckBox_Uncheck.jpg");
            imageList2.Images.SetKeyName(1, "CheckBox_Checked.jpg");
            imageList2.Images.SetKeyName(2, "Selected.jpg");
            // CustomizeAttuibuteForm
            AcceptButton = btnOK;
            AutoScaleDimensions = new SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnCancle;
            ClientSize = Properties.Settings.Default.AttributeCustomizeForm_ClientSize;
            Controls.Add(treeView1);
            Controls.Add(panel1);
            DataBindings.Add(new Binding("Location", Properties.Settings.Default, "AttributeCustomizeForm_Location", true, DataSourceUpdateMode.OnPropertyChanged));
            DataBindings.Add(new Binding("ClientSize", Properties.Settings.Default, "AttributeCustomizeForm_ClientSize", true, DataSourceUpdateMode.OnPropertyChanged));
            Location = Properties.Settings.Default.AttributeCustomizeForm_Location;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "CustomizeAttuibuteForm";
            Padding = new Padding(10);
            Text = "Customize";
            panel1.ResumeLayout(false);
            contextMenuStrip1.ResumeLayout(false);
            ResumeLayout(false);
        }

        /// <summary>
        /// The generator is given this path as the output location for the compiled attribute
        /// assembly.
        /// </summary>
        private string AttributeAssemblyPath
        {
            get
            {
                return Path.Combine(ApplicationInfo.InstallPath, "Attributes.dll");
            }
        }
        /// <summary>
        /// This is the second file in the install folder; OK recreates it, so it ends up empty.
        /// </summary>
        private static string AssemblyListPath
        {
            get
            {
                return Path.Combine(ApplicationInfo.InstallPath, "AssemblyList.txt");
            }
        }
        /// <summary>
        /// This XML file holds the saved selection, with one Assembly element per loaded assembly
        /// and one Type child per checked class. It is read by LoadFromXml and by both static
        /// readers.
        /// </summary>
        private static string AssemblyXmlPath
        {
            get
            {
                return Path.Combine(ApplicationInfo.InstallPath, "AssemblyList.xml");
            }
        }
        #region event handler
        /// <summary>
        /// Walks the tree at three fixed depths: roots are assemblies, then namespaces, then
        /// classes. Only checked class nodes, whose Tag is a Type, reach the generator. Roots for
        /// assemblies that failed to load have no children and add nothing.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            AssemblyGenerator generator = new AssemblyGenerator(AttributeAssemblyPath);
            foreach (TreeNode checkedNode in treeView1.Nodes)
            {
                foreach (TreeNode cNode in checkedNode.Nodes)
                {
                    foreach (TreeNode node in cNode.Nodes)
                    {
                        if (node.Checked)
                        {
                            generator.GenerateClass((Type)node.Tag);
                        }
                    }
                }
            }
            using (FileStream fileWriter = new FileStream(AssemblyListPath, FileMode.Create))
            {
                XmlTextWriter writer = new XmlTextWriter(fileWriter, Encoding.Default);
            }
            // The XML is rebuilt from the tree on each OK, so unchecked classes and deleted or
            // unloadable assemblies drop out of the saved file.
            WriteToXml();
            DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
        }
        /// <summary>
        /// Rewrites the whole XML file from the current tree. For each AssemblyTreeNode, the
        /// assembly's simple name and file location go into attributes, and one Type element is
        /// written for each checked class. The root element's end tag is written before Flush, so
        /// the file is complete before the stream closes.
        /// </summary>
        private void WriteToXml()
        {
            using (FileStream stream = new FileStream(AssemblyXmlPath, FileMode.Create))
            {
                XmlTextWriter writer = new XmlTextWriter(stream, Encoding.Default);
                writer.WriteStartDocument();
                writer.WriteStartElement("Assemblies");
                foreach (TreeNode node in treeView1.Nodes)
                {
                    // Roots added for assemblies that failed to load are plain TreeNodes. They are
                    // skipped here, so they are not saved.
                    if (node is AssemblyTreeNode)
                    {
                        AssemblyTreeNode assemblyNode = (AssemblyTreeNode)node;
                        writer.WriteStartElement("Assembly");
                        writer.WriteAttributeString("Name", assemblyNode.Tag.GetName().Name);
                        writer.WriteAttributeString("Path", assemblyNode.Tag.Location);
                        // These casts rely on AssemblyTreeNode adding only NamespaceTreeNode
                        // children, and those adding only ClassTreeNode children.
                        foreach (NamespaceTreeNode nsNode in assemblyNode.Nodes)
                        {
                            foreach (ClassTreeNode classNode in nsNode.Nodes)
                            {
                                // An assembly with no checked classes is still written, as an
                                // Assembly element with no Type children, so it reappears in the
                                // tree next time.
                                if (classNode.Checked)
                                {
                                    writer.WriteStartElement("Type");
                                    writer.WriteAttributeString("Name", classNode.Tag.Name);
                                    writer.WriteAttributeString("Namespace", classNode.Tag.Namespace);
                                    writer.WriteEndElement();
                                }
                            }
                        }
                        writer.WriteEndElement();
                    }
                }
                writer.WriteEndElement();
                writer.Flush();
            }
        }
        /// <summary>
        /// Returns every assembly listed in the saved XML that loads from its Path attribute.
        /// Entries that fail to load are dropped silently. For example, three entries with one
        /// missing file give two assemblies. If the file does not exist, the default file is
        /// created first.
        /// </summary>
        public static IEnumerable<Assembly> GetImprotAssemblies()
        {
            List<Assembly> assemblyList = new List<Assembly>();
            // OpenXmlStream may return a stream that was just written and sits at its end.
            // Resetting Position to 0 lets the reader start from the beginning of the document.
            using (FileStream stream = OpenXmlStream())
            {
                stream.Position = 0;
                XmlTextReader reader = new XmlTextReader(stream);
                while (reader.Read())
                    if (reader.NodeType == XmlNodeType.Element)
                        if (reader.Name == "Assemblies")
                            reader.MoveToElement();
                        else if (reader.Name == "Assembly")
                        {
                            string path = reader.GetAttribute("Path");
                            try
                            {
                                // LoadFrom loads the assembly from its file location. Any
                                // exception, such as a missing file, only skips this entry.
                                Assembly assembly = Assembly.LoadFrom(path);
                                if (assembly != null)
                                    assemblyList.Add(assembly);
                            }
                            catch (Exception)
                            {

                            }
                        }
            }
            return assemblyList;
        }
        /// <summary>
        /// Returns the types named by Type elements, each resolved inside the assembly of the
        /// nearest preceding Assembly element. A Type missing either attribute, or one not found in
        /// its assembly, is skipped.
        /// </summary>
        public static IEnumerable<Type> GetImprotClasses()
        {
            List<Type> classList = new List<Type>();
            using (FileStream stream = OpenXmlStream())
            {
                stream.Position = 0;
                XmlTextReader reader = new XmlTextReader(stream);
                Assembly currentAssembly = null;
                while (reader.Read())
                    if (reader.NodeType == XmlNodeType.Element)
                        if (reader.Name == "Assemblies")
                            reader.MoveToElement();
                        else if (reader.Name == "Assembly")
                        {
                            // Resetting to null before each load means that if this assembly
                            // fails, its Type children are skipped. Without the reset, they would
                            // be looked up in the previous assembly.
                            currentAssembly = null;
                            string path = reader.GetAttribute("Path");
                            try
                            {
                                currentAssembly = Assembly.LoadFrom(path);
                            }
                            catch (Exception)
                            {

                            }
                        }
                        else if (reader.Name == "Type" && currentAssembly != null)
                        {
                            string name = reader.GetAttribute("Name");
                            string ns = reader.GetAttribute("Namespace");

                            if (name != null && ns != null)
                            {
                                // The full name is built as namespace plus dot plus simple name.
                                // For example, Namespace "A.B" and Name "KeyAttribute" give
                                // "A.B.KeyAttribute".
                                Type type = currentAssembly.GetType(ns + "." + name);
                                if (type != null)
                                    classList.Add(type);
                            }
                        }
            }
            return classList;
        }
        /// <summary>
        /// Opens the existing XML file, or writes the default one and returns that stream still
        /// open. Callers must rewind it before reading.
        /// </summary>
        private static FileStream OpenXmlStream()
        {
            if (File.Exists(AssemblyXmlPath))
                return new FileStream(AssemblyXmlPath, FileMode.Open);
            return CreateNew();
        }
        /// <summary>
        /// Writes the default selection. It has a single Assembly element for the assembly that
        /// defines DataTypeAttribute, with one Type element for each of its public, non-abstract
        /// Attribute subclasses. No Name attribute is written, and the stream is returned open at
        /// its end rather than closed.
        /// </summary>
        private static FileStream CreateNew()
        {
            Assembly assemply = typeof(DataTypeAttribute).Assembly;
            FileStream stream = new FileStream(AssemblyXmlPath, FileMode.Create);
            XmlTextWriter writer = new XmlTextWriter(stream, Encoding.Default);
            writer.WriteStartDocument();
            writer.WriteStartElement("Assemblies");
            writer.WriteStartElement("Assembly");
            writer.WriteAttributeString("Path", assemply.Location);
            // This is the same filter AssemblyTreeNode uses to build its class nodes, so every
            // default Type entry can match a class node when loaded. The filter is applied before
            // the AttributeUsage check that the tree adds.
            var types = assemply.GetTypes().Where(o => o.IsPublic && !o.IsAbstract && o.IsSubclassOf(typeof(Attribute)));
            foreach (var type in types)
            {
                writer.WriteStartElement("Type");
                writer.WriteAttributeString("Name", type.Name);
                writer.WriteAttributeString("Namespace", type.Namespace);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.Flush();
            // The caller's using block owns and disposes this stream.
            return stream;
        }
        /// <summary>
        /// Rebuilds the tree from the saved XML. Each Assembly element adds an assembly node, built
        /// from the loaded assembly, and each following Type element checks the matching class node
        /// under it. A second pass then sets each namespace's tri-state image from the checks its
        /// classes received.
        /// </summary>
        private void LoadFromXml()
        {
            treeView1.Nodes.Clear();
            using (FileStream stream = OpenXmlStream())
            {
                stream.Position = 0;
                XmlTextReader reader = new XmlTextReader(stream);
                AssemblyTreeNode currentNode = null;
                while (reader.Read())
                    if (reader.NodeType == XmlNodeType.Element)
                        if (reader.Name == "Assemblies")
                            reader.MoveToElement();
                        else if (reader.Name == "Assembly")
                        {
                            string path = reader.GetAttribute("Path");
                            string name = reader.GetAttribute("Name");
                            try
                            {
                                // AppendAssemblyNode builds the whole namespace and class subtree
                                // from the assembly's types. The Type elements that follow only
                                // check nodes that already exist.
                                Assembly assembly = Assembly.LoadFrom(path);
                                currentNode = AppendAssemblyNode(assembly);
                            }
                            catch (Exception)
                            {
                                // When loading fails, a plain node with the unload icon is shown
                                // instead. The saved name is used, or an empty string when the
                                // Name attribute is absent, as in the default file. currentNode
                                // keeps its previous value here, so this entry's Type elements are
                                // matched against the previous loaded assembly's node.
                                name = name ?? string.Empty;
                                TreeNode node = new TreeNode()
                                {
                                    Text = name,
                                    ImageIndex = AssemblyUnloadImageIndex,
                                    SelectedImageIndex = AssemblyUnloadImageIndex
                                };
                                treeView1.Nodes.Add(node);                                 
                            }
                        }
                        else if (reader.Name == "Type" && currentNode != null)
                        {
                            string typeName = reader.GetAttribute("Name");
                            string typeNS = reader.GetAttribute("Namespace");
                            if (typeName != null && typeNS != null)
                            {
                                // The type must resolve in the assembly before any node is
                                // checked. A saved type that no longer exists in the assembly
                                // leaves the tree unchanged.
                                Type type = currentNode.Tag.GetType(typeNS + "." + typeName);
                                if (type != null)
                                {
                                    foreach (NamespaceTreeNode node in currentNode.Nodes)
                                    {
                                        foreach (ClassTreeNode cNode in node.Nodes)
                                        {
                                            // Matching compares the namespace node's stored
                                            // namespace and the class node's simple type name. The
                                            // break only ends the inner loop, so the outer loop
                                            // keeps scanning the other namespace nodes.
                                            if (typeNS == node.Namespace && typeName == cNode.Tag.Name)
                                            {
                                                cNode.Checked = true;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
            }

            // Checking a class node updates only that class's state image, so namespace images are
            // set here in one pass after all checks are applied.
            foreach (TreeNode node in treeView1.Nodes)
            {
                if (node is AssemblyTreeNode)
                {
                    AssemblyTreeNode assemblyNode = (AssemblyTreeNode)node;
                    foreach (NamespaceTreeNode nsNode in assemblyNode.Nodes)
                    {
                        // The tri-state rule is: all children checked gives CheckedAll, none gives
                        // UnCheck, and anything between gives the partial image. For example, 2 of
                        // 3 checked gives CheckedImageIndex. A namespace with no class nodes has 0
                        // of 0 checked and shows CheckedAll.
                        int count = nsNode.Nodes.Cast<TreeNode>().Count(o => o.Checked);
                        if (count == nsNode.Nodes.Count)
                            nsNode.StateImageIndex = CheckedAllImageIndex;
                        else if (count == 0)
                            nsNode.StateImageIndex = UnCheckImageIndex;
                        else
                            nsNode.StateImageIndex = CheckedImageIndex;
                    }
                }
            }
        }
        /// <summary>
        /// Only clicks on a node's state image toggle anything. Clicks on the text or icon just use
        /// the tree's normal behavior.
        /// </summary>
        private void treeView1_Click(object sender, EventArgs e)
        {
            MouseEventArgs me = (MouseEventArgs)e;
            TreeViewHitTestInfo hitTest = treeView1.HitTest(me.X, me.Y);
            // HitTest works in client coordinates of the tree, the same coordinates that the mouse
            // event's X and Y use.
            if (hitTest.Node != null && hitTest.Location == TreeViewHitTestLocations.StateImage)
            {
                if ((hitTest.Node) is ClassTreeNode)
                {
                    CheckClassTreeNode((ClassTreeNode)hitTest.Node, !hitTest.Node.Checked);
                }
                else if (hitTest.Node is NamespaceTreeNode)
                {
                    ((NamespaceTreeNode)hitTest.Node).Checked = !((NamespaceTreeNode)hitTest.Node).Checked;
                    // The namespace's own Checked is toggled first, and each class then copies
                    // that value. Because subNode is typed as ClassTreeNode, the hiding Checked
                    // setter runs and refreshes each class's state image.
                    foreach (ClassTreeNode subNode in hitTest.Node.Nodes)
                    {
                        subNode.Checked = hitTest.Node.Checked;
                    }
                }
            }
        }
        /// <summary>
        /// Opens the Visual Studio component selector. The chosen files are not returned here; they
        /// arrive through VsComponentUser.AddComponent, which adds them to this form's tree.
        /// </summary>
        private void btnAddAssembly_Click(object sender, EventArgs e)
        {
            IVsComponentSelectorDlg explorer = Services.GetService<IVsComponentSelectorDlg>();
            string bstrprojRef = "";
            Guid g1 = Guid.Empty;
            // The flags allow multiple selections, hide the COM+ tab and ignore the machine name.
            const __VSCOMPSELFLAGS flag = __VSCOMPSELFLAGS.VSCOMSEL_MultiSelectMode | __VSCOMPSELFLAGS.VSCOMSEL_HideCOMPlusTab | __VSCOMPSELFLAGS.VSCOMSEL_IgnoreMachineName;
            VsComponentUser user = new VsComponentUser(this);
            // The same Guid variable is passed for both guid arguments, and both start empty.
            explorer.ComponentSelectorDlg((uint)flag, user, null, null, ref g1, ref g1, null, 0, null, null, ref bstrprojRef);
        }
        /// <summary>
        /// This is also called by VsComponentUser, which is why it is internal. Building the node
        /// loads and filters all of the assembly's types at once.
        /// </summary>
        internal AssemblyTreeNode AppendAssemblyNode(Assembly assembly)
        {
            AssemblyTreeNode node = new AssemblyTreeNode(assembly);
            treeView1.Nodes.Add(node);
            return node;
        }
        /// <summary>
        /// Delete removes whatever node is selected, at any level. Space toggles only class nodes,
        /// and it goes through CheckClassTreeNode so the parent's tri-state image stays correct.
        /// </summary>
        private void treeView1_KeyDown(object sender, KeyEventArgs e)
        {
            if (treeView1.SelectedNode != null)
            {
                if (e.KeyCode == Keys.Delete)
                {
                    // Removing an assembly root means the next OK writes XML without that
                    // assembly.
                    treeView1.Nodes.Remove(treeView1.SelectedNode);
                }
                else if (e.KeyCode == Keys.Space && treeView1.SelectedNode is ClassTreeNode)
                {
                    CheckClassTreeNode((ClassTreeNode)treeView1.SelectedNode, !((ClassTreeNode)treeView1.SelectedNode).Checked);
                }
            }
        }
        /// <summary>
        /// Sets one class's check, then recomputes the parent namespace's tri-state image from all
        /// of its siblings. The cast assumes the class's parent is a NamespaceTreeNode, which holds
        /// for every class node AssemblyTreeNode creates.
        /// </summary>
        private void CheckClassTreeNode(ClassTreeNode classNode, bool check)
        {
            classNode.Checked = check;
            // The parent's image is set through StateImageIndex rather than the parent's Checked
            // property. This way, a partial state does not overwrite the children.
            NamespaceTreeNode parentNode = (NamespaceTreeNode)classNode.Parent;
            TreeNodeCollection nodes = parentNode.Nodes;
            // Counting reads TreeNode.Checked, which returns the same value the ClassTreeNode
            // property stores. For example, after checking the last of 4 siblings the count is 4
            // of 4, so the parent shows CheckedAll.
            var count = nodes.Cast<TreeNode>().Count(o => o.Checked);
            if (count == nodes.Count)
                parentNode.StateImageIndex = CheckedAllImageIndex;
            else if (count == 0)
                parentNode.StateImageIndex = UnCheckImageIndex;
            else
                parentNode.StateImageIndex = CheckedImageIndex;
        }
        private void expandAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            treeView1.ExpandAll();
        }
        private void collapseAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            treeView1.CollapseAll();
        }
        #endregion
        #region define internal class
        /// <summary>
        /// A root node for a loaded assembly. It eagerly builds one namespace child per namespace
        /// and one class child per attribute type that qualifies. The constructor throws for a null
        /// assembly, and reading assembly.GetTypes can throw for assemblies whose types cannot all
        /// be loaded.
        /// </summary>
        internal class AssemblyTreeNode : TreeNode
        {
            private Assembly assembly;
            public AssemblyTreeNode(Assembly assembly)
            {
                if (assembly == null)
                    throw Error.ArgumentNull("assembly");
                this.assembly = assembly;
                ImageIndex = SelectedImageIndex = AssemblyImageIndex;
                Tag = assembly;
                Text = assembly.GetName().Name;
                // Types qualify if they are public, not abstract and derive from Attribute. Those
                // with a null namespace form their own group.
                var types = assembly.GetTypes().Where(o => o.IsPublic && !o.IsAbstract && o.IsSubclassOf(typeof(Attribute)));
                var nsGroup = types.GroupBy(o => o.Namespace);
                foreach (IGrouping<string, Type> group in nsGroup)
                {
                    NamespaceTreeNode node = new NamespaceTreeNode(group.Key);
                    Nodes.Add(node);
                    foreach (Type type in group)
                    {
                        // A type whose AttributeUsage allows neither Property nor Class targets is
                        // left out of the tree. For example, ValidOn = AttributeTargets.Method is
                        // skipped, while Class | Method is kept. When no AttributeUsage is found,
                        // the type is kept.
                        AttributeUsageAttribute usage = type.GetCustomAttributes(true).SingleOrDefault(o => o is AttributeUsageAttribute) as AttributeUsageAttribute;
                        if (usage != null)
                        {
                            // Each flag is tested with a bitwise AND against ValidOn, so a usage
                            // that includes the flag among others still passes.
                            bool property = (usage.ValidOn & AttributeTargets.Property) == AttributeTargets.Property;
                            bool claz = (usage.ValidOn & AttributeTargets.Class) == AttributeTargets.Class;
                            if (!property && !claz)
                                continue;
                        }
                        ClassTreeNode cNode = new ClassTreeNode(type);
                        node.Nodes.Add(cNode);
                    }
                }
            }
            /// <summary>
            /// Hides TreeNode.Tag with a typed view of the same stored object. Code that reaches
            /// the node through a TreeNode reference gets the untyped base property.
            /// </summary>
            new public Assembly Tag
            {
                get { return (Assembly)base.Tag; }
                set { base.Tag = value; }
            }
        }
        /// <summary>
        /// An intermediate node grouping classes by namespace. Its Namespace property keeps the
        /// group key, which LoadFromXml compares against saved namespaces.
        /// </summary>
        private class NamespaceTreeNode : TreeNode
        {
            public NamespaceTreeNode(string ns)
                : base(ns)
            {
                ImageIndex = SelectedImageIndex = NamespaceImageIndex;
                Namespace = ns;
                // A new node is unchecked, so this starts at UnCheckImageIndex.
                StateImageIndex = base.Checked ? CheckedAllImageIndex : UnCheckImageIndex;
            }
            /// <summary>
            /// This setter keeps the state image in step with the check, but only when called
            /// through a NamespaceTreeNode reference. Setting TreeNode.Checked through a base
            /// reference bypasses it.
            /// </summary>
            new public bool Checked
            {
                get { return base.Checked; }
                set { base.Checked = value; StateImageIndex = base.Checked ? CheckedAllImageIndex : UnCheckImageIndex; }
            }
            public string Namespace { get; private set; }
        }
        /// <summary>
        /// A leaf node for one attribute type. The Tag holds the Type, which the OK handler passes
        /// to the generator and WriteToXml saves by name and namespace.
        /// </summary>
        private class ClassTreeNode : TreeNode
        {
            public ClassTreeNode(Type type)
                : base(type.Name)
            {
                ImageIndex = SelectedImageIndex = ClassImageIndex;
                Tag = type;
                StateImageIndex = base.Checked ? CheckedAllImageIndex : UnCheckImageIndex;
            }
            /// <summary>
            /// A class is either checked or not, so only the all-checked and unchecked images are
            /// used here. The partial image belongs to namespaces.
            /// </summary>
            new public bool Checked
            {
                get { return base.Checked; }
                set { base.Checked = value; StateImageIndex = base.Checked ? CheckedAllImageIndex : UnCheckImageIndex; }
            }
            /// <summary>
            /// Returns the Type stored in the base Tag. A Tag set through a TreeNode reference to a
            /// non-Type would make this cast throw.
            /// </summary>
            new public Type Tag
            {
                get { return (Type)base.Tag; }
                set { base.Tag = value; }
            }
        }
        private class AssembliesList
        {
            private string path;
            public AssembliesList(string path)
            {
                this.path = path;
            }
            private void Write(Assembly[] assemblies)
            {
                using (FileStream stream = new FileStream(AssemblyListPath, FileMode.Create))
                {
                    XmlTextWriter writer = new XmlTextWriter(stream, Encoding.Default);
                    writer.WriteStartElement("Assemblies");
                    foreach (Assembly assembly in assemblies)
                    {
                        writer.WriteStartElement("Assembly");
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                }
            }
        }
        /// <summary>
        /// Builds C# source text in Source, one namespace and class per GenerateClass call, while
        /// collecting the assemblies the property types come from. CompileAssemly compiles that
        /// text to a library at the given path, referencing those assemblies. Indentation is a
        /// counter that adds four spaces per level.
        /// </summary>
        private class AssemblyGenerator
        {
            private const string IndentString = "    ";
            private readonly string assemblyPath;
            /// <summary>
            /// A null path throws at construction rather than at compile time.
            /// </summary>
            public AssemblyGenerator(string assemblyPath)
            {
                if (assemblyPath == null)
                    throw Error.ArgumentNull("assemblyPath");
                Source = new StringBuilder();
                Assemblies = new List<Assembly>();
                this.assemblyPath = assemblyPath;
            }
            /// <summary>
            /// The C# CodeDom provider compiles Source into a DLL at assemblyPath. Each collected
            /// assembly is added as a reference by file location, and compiler errors go to the
            /// console rather than being thrown.
            /// </summary>
            public void CompileAssemly()
            {
                var provider = CodeDomProvider.CreateProvider("CS");
                CompilerParameters param = new CompilerParameters();
                param.GenerateExecutable = false;
                param.OutputAssembly = assemblyPath;
                foreach (var assemlby in Assemblies)
                {
                    param.ReferencedAssemblies.Add(assemlby.Location);
                }
                CompilerResults results = provider.CompileAssemblyFromSource(param, Source.ToString());
                foreach (CompilerError error in results.Errors)
                {
                    Console.WriteLine(error.ErrorText);
                }
            }
            /// <summary>
            /// Emits a wrapper class with the same namespace and simple name as the attribute. It
            /// holds the generated constructor classes and properties, nested two indent levels
            /// deep. Each call adds a separate namespace block, so several types produce several
            /// blocks in one source text.
            /// </summary>
            public void GenerateClass(Type type)
            {
                WriteFormatLine("namespace {0}", type.Namespace);
                WriteLine("{");
                PushIndent();

                WriteFormatLine("public class {0}", type.Name);
                WriteLine("{");
                PushIndent();
                foreach (ConstructorInfo info in type.GetConstructors())
                {
                    var parameters = info.GetParameters();
                    foreach (var parameter in parameters)
                    {
                        Console.WriteLine(parameter.Name);
                    }
                }
                GenerateConstructors(type);
                GenerateProperties(type);

                PopIndent();
                WriteLine("}");

                PopIndent();
                WriteLine("}");
            }
            /// <summary>
            /// Each public constructor with parameters becomes a nested class ConstructorClass{i}
            /// with one property per parameter, plus a property Constructor{i} of that class. Here
            /// i is the constructor's index in the GetConstructors array. For example, constructors
            /// () and (string name) give only ConstructorClass1 and Constructor1.
            /// </summary>
            private void GenerateConstructors(Type type)
            {
                var constructors = type.GetConstructors();
                for (int i = 0; i < constructors.Length; i++)
                {
                    var constructor = constructors[i];
                    var parameters = constructor.GetParameters();
                    // A parameterless constructor is skipped but still takes up an index, so the
                    // numbering of the generated classes can have gaps.
                    if (parameters.Length == 0)
                        continue;

                    // A type named ConstructorClass{i} is generated once per type, inside its
                    // wrapper class, so numbering per type does not clash across classes.
                    WriteFormatLine("public class ConstructorClass{0}", i);
                    WriteLine("{");
                    PushIndent();
                    foreach (var parameter in parameters)
                    {
                        GenerateProperty(parameter.ParameterType, parameter.Name);
                    }
                    PopIndent();
                    WriteLine("}");
                    WriteLine("");
                    // This overload takes the type as a string because the class it names exists
                    // only in the generated source, not as a runtime Type.
                    GenerateProperty("ConstructorClass" + i, "Constructor" + i);
                }
            }
            private List<Assembly> Assemblies
            {
                get;
                set;
            }
            /// <summary>
            /// Only public properties with a public setter are emitted. When a property has a
            /// generic type, the loop stops there, so the properties after it are not emitted.
            /// </summary>
            private void GenerateProperties(Type type)
            {
                foreach (var property in type.GetProperties())
                {
                    if (property.GetSetMethod() == null)
                        continue;
                    if (property.PropertyType.IsGenericType)
                        break;
                    GenerateProperty(property.PropertyType, property.Name);
                    WriteLine("");
                }
            }
            /// <summary>
            /// Records the property type's assembly, once per assembly, so the compiler can resolve
            /// the type. It then writes the property using the type's full name.
            /// </summary>
            private void GenerateProperty(Type propertyType, string propertyName)
            {
                if (!Assemblies.Contains(propertyType.Assembly))
                    Assemblies.Add(propertyType.Assembly);
                GenerateProperty(propertyType.FullName, propertyName);
            }
            /// <summary>
            /// Writes a backing field named with a leading underscore plus a property with get and
            /// set that uses it. For example, type System.String and name Length give the field
            /// _Length and the property Length.
            /// </summary>
            private void GenerateProperty(string propertyType, string propertyName)
            {
                WriteFormatLine("private {0} _{1};", propertyType, propertyName);

                WriteFormatLine("public {0} {1}", propertyType, propertyName);
                WriteLine("{");
                PushIndent();
                // Braces are doubled because this string goes through AppendFormat, where a single
                // brace starts a placeholder.
                WriteFormatLine("get{{ return _{0}; }}", propertyName);
                WriteFormatLine("set{{ _{0} = value; }}", propertyName);
                PopIndent();
                WriteLine("}");
            }
            public StringBuilder Source
            {
                get;
                private set;
            }

            /// <summary>
            /// Each write helper prefixes the line with IndentString repeated Indent times. For
            /// example, at Indent 2 a line starts with eight spaces.
            /// </summary>
            private void WriteLine(string text)
            {
                for (int i = 0; i < Indent; i++)
                {
                    Source.Append(IndentString);
                }
                Source.AppendLine(text);
            }
            private void WriteFormat(string text, params object[] parameters)
            {
                for (int i = 0; i < Indent; i++)
                {
                    Source.Append(IndentString);
                }
                Source.AppendFormat(text, parameters);
            }
            private void WriteFormatLine(string text, params object[] parameters)
            {
                for (int i = 0; i < Indent; i++)
                {
                    Source.Append(IndentString);
                }
                Source.AppendFormat(text, parameters);
                Source.AppendLine();
            }
            private void PushIndent()
            {
                Indent++;
            }
            /// <summary>
            /// Indent never goes below zero, so an extra Pop leaves it at zero instead of going
            /// negative.
            /// </summary>
            private void PopIndent()
            {
                if (Indent <= 0)
                    return;
                Indent--;
            }

            private int Indent
            {
                get;
                set;
            }
        }
        /// <summary>
        /// The callback object handed to the component selector. It receives the chosen components
        /// and adds each file-based one to the owning form's tree.
        /// </summary>
        class VsComponentUser : IVsComponentUser
        {
            CustomizeAttuibuteForm form;
            public VsComponentUser(CustomizeAttuibuteForm form)
            {
                this.form = form;
            }
            /// <summary>
            /// Called by the component selector with an array of pointers to
            /// VSCOMPONENTSELECTORDATA structures, one for each of the cComponents chosen items.
            /// </summary>
            public int AddComponent(VSADDCOMPOPERATION dwAddCompOperation, uint cComponents, IntPtr[] rgpcsdComponents, IntPtr hwndPickerDlg, VSADDCOMPRESULT[] pResult)
            {
                for (int i = 0; i < cComponents; i++)
                {
                    IntPtr pData = rgpcsdComponents[i];
                    // Each pointer is copied into a managed VSCOMPONENTSELECTORDATA struct with
                    // the Marshal class, so its file path can be read.
                    VSCOMPONENTSELECTORDATA selectorData =
                        (VSCOMPONENTSELECTORDATA)Marshal.PtrToStructure(pData, typeof(VSCOMPONENTSELECTORDATA));
                    // Only entries with a file path are loaded. Entries without one are ignored.
                    if (!string.IsNullOrEmpty(selectorData.bstrFile))
                    {
                        Assembly assembly = Assembly.LoadFrom(selectorData.bstrFile);
                        form.AppendAssemblyNode(assembly);
                    }
                }

                pResult[0] = VSADDCOMPRESULT.ADDCOMPRESULT_Failure;

                return VSConstants.S_OK;
            }
        }

        #endregion
    }
}
