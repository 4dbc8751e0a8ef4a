/*
 * Dialog for adding a template: it lists the model items of every solution project whose names end
 * in "deco", with one tab per project that has any. It returns a template file name plus the
 * chosen model's path relative to a parent folder. Selecting a model fills the name box with the
 * model's base name followed by templateName. OK validates both choices, appends ".tt" when needed
 * and closes with DialogResult.OK. Callers then read FileName and ModeFilePath; each list item's
 * Tag carries the relative path computed when the form was built.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;


namespace LannoTo.ORDesigner.UI
{
    public partial class NewTemplateForm : Form
    {
        /// <summary>
        /// Set only by a successful OK click; null before that.
        /// </summary>
        private string fileName;
        private string templateName;

        public NewTemplateForm()
        {
            InitializeComponent();

            imageList1.Images.Add(Properties.DslResources.File);
        }

        /// <summary>
        /// Makes strPath2 relative to the folder strPath1 by finding the longest shared prefix that
        /// ends at a backslash, compared case-insensitively, then adding one "..\" for each folder
        /// of strPath1 left over. Example: "C:\A\B" and "C:\A\C\x.deco" share "C:\A\", which leaves
        /// "C\x.deco", and the one remaining folder B gives "..\C\x.deco". With no shared prefix,
        /// strPath2 is returned unchanged.
        /// </summary>
        public static string GetRelativePath(string strPath1, string strPath2)
        {
            if (!strPath1.EndsWith("\\"))
            {
                strPath1 = strPath1 + "\\";
            }
            int iPos = -1;
            int iFind = strPath1.IndexOf('\\');
            while (iFind >= 0)
            {
                iFind++;
                if (string.Compare(strPath1, 0, strPath2, 0, iFind, true) != 0)
                {
                    break;
                }
                else
                {
                    iPos = iFind;
                }
                iFind = strPath1.IndexOf('\\', iFind);
            }

            if (iPos >= 0)
            {
                strPath2 = strPath2.Substring(iPos);
                iFind = strPath1.IndexOf("\\", iPos);
                while (iFind >= 0)
                {
                    strPath2 = "..\\" + strPath2;
                    iFind = strPath1.IndexOf("\\", iFind + 1);
                }
            }

            return strPath2;
        }

        /// <summary>
        /// Relative paths of model files start from the folder that holds the project file.
        /// </summary>
        public NewTemplateForm(
          EnvDTE.Project project,
          string templateName)
            :this(project, templateName,  new FileInfo(project.FileName).DirectoryName)
        {
        }
    
        /// <summary>
        /// Walks the project's item tree depth-first with an explicit stack and yields lazily, so
        /// items are produced as the constructor's loop asks for them. Nested items are reached
        /// through each item's own ProjectItems.
        /// </summary>
        IEnumerable<EnvDTE.ProjectItem> GetModelProjectItems(EnvDTE.Project project)
        {
            if (project.ProjectItems != null)
            {
                Stack<EnvDTE.ProjectItem> stack = new Stack<EnvDTE.ProjectItem>();
                foreach (object obj in project.ProjectItems)
                {
                    if (obj is EnvDTE.ProjectItem)
                    {
                        stack.Push((EnvDTE.ProjectItem)obj);
                    }
                }
                while (stack.Count > 0)
                {
                    EnvDTE.ProjectItem item = stack.Pop();
                    if (item.Name.EndsWith("deco"))
                    {
                        yield return item;
                    }
                    if (item.ProjectItems != null)
                    {
                        foreach (object child in item.ProjectItems)
                        {
                            EnvDTE.ProjectItem childItem = (EnvDTE.ProjectItem)child;
                            stack.Push(childItem);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Builds a project's tab only when its first model item is found, so projects without
        /// models get no tab; later items of the same project go into the list view already on that
        /// tab.
        /// </summary>
        public NewTemplateForm(
          EnvDTE.Project project,
          string templateName,
          string parentPath)
        {
            InitializeComponent();

            this.templateName = templateName;

            EnvDTE.DTE dte = Services.DTE;

            foreach (EnvDTE.Project item in dte.Solution.Projects)
            {
                TabPage tabPage = null;
                foreach (EnvDTE.ProjectItem projItem in GetModelProjectItems(item))
                {
                    ListView listView;
                    if (tabPage == null)
                    {
                        tabPage = new TabPage(item.Name);
                        tabControl1.TabPages.Add(tabPage);

                        listView = new ListView() { Dock = DockStyle.Fill };
                        tabPage.Controls.Add(listView);

                        // The tab of the project passed in becomes the selected one, so the dialog
                        // opens on the caller's own models when it has any.
                        if (item == project)
                        {
                            tabControl1.SelectedTab = tabPage;
                        }

                        listView.LargeImageList = this.imageList1;

                        listView.SelectedIndexChanged += new EventHandler(listView_SelectedIndexChanged);

                    }
                    else
                    {
                        listView = (ListView)tabPage.Controls[0];
                    }

                    ListViewItem li = new ListViewItem() { Text = projItem.Name, ImageIndex = 0 };
                    // The Tag holds the path of the item's first file relative to parentPath,
                    // which ModeFilePath returns after OK.
                    li.Tag = GetRelativePath(parentPath, projItem.FileNames[0]);

                    listView.Items.Add(li);
                }
                    
            }

            // OK stays disabled unless at least one model was found and a tab is selected.
            if (tabControl1.TabCount > 0
                && tabControl1.SelectedTab != null
                )
            {
                btnOK.Enabled = true;
            }

        }

        /// <summary>
        /// Here paths are relative to the folder of the current item's first file, and its
        /// containing project gets the initial tab.
        /// </summary>
        public NewTemplateForm(EnvDTE.ProjectItem currentProjectItem, string templateName)
            : this(currentProjectItem.ContainingProject, templateName, new FileInfo(currentProjectItem.FileNames[0]).DirectoryName)
        {

        }

        /// <summary>
        /// Checks that a model is selected and a name is given, then adds the ".tt" extension,
        /// matched case-insensitively. "Orders" becomes "Orders.tt", while "Orders.TT" is kept as
        /// it is.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (CurrentListView.SelectedItems.Count == 0)
            {
                MessageBox.Show("Please choose a model file.");
                return;
            }
            

            if (string.IsNullOrEmpty(textBox1.Text))
            {
                MessageBox.Show("Please input the file name.");
                return;
            }

            fileName = textBox1.Text;
            if (!fileName.EndsWith(".tt", StringComparison.OrdinalIgnoreCase))
            {
                fileName += ".tt";
            }
 

            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }


        internal string FileName
        {
            get { return fileName; }
        }

        /// <summary>
        /// Valid only while the current list view has a selection, which btnOK_Click checks before
        /// closing with OK.
        /// </summary>
        internal string ModeFilePath
        {
            get
            {

                return (string)CurrentListView.SelectedItems[0].Tag;
            }
        }


        /// <summary>
        /// Reads the list view of the selected tab rather than the sender, and overwrites any name
        /// already typed. For "Orders.deco" with templateName "Entities", the extension ".deco" is
        /// cut off and the name becomes "OrdersEntities".
        /// </summary>
        void listView_SelectedIndexChanged(object sender, EventArgs e)
        {
            ListView listView = (ListView)tabControl1.SelectedTab.Controls[0];

            if (listView.SelectedItems.Count > 0)
            {
                FileInfo fileInfo = new FileInfo(listView.SelectedItems[0].Text);

                string modelName =  fileInfo.Name;
                textBox1.Text = modelName.Substring(0, modelName.Length - fileInfo.Extension.Length) + templateName;
            }

        }

        /// <summary>
        /// Relies on each tab holding its list view as its first control, as the project
        /// constructor adds it; returns null when no tab is selected.
        /// </summary>
        ListView CurrentListView
        {
            get
            {
                if (tabControl1.SelectedTab != null)
                {
                    return (ListView)tabControl1.SelectedTab.Controls[0];
                }
                return null;
            }
        }

        private void tabControl1_Selecting(object sender, TabControlCancelEventArgs e)
        {
        }
    }
}
