// Stand-in for Visual Studio's managed package framework (Microsoft.VisualStudio.Shell).
using System;
using Microsoft.VisualStudio.Shell.Interop;

namespace Microsoft.VisualStudio.Shell
{
    /// <summary>
    /// One entry of a task list, as the shell reads it through IVsTaskItem: navigating to it or
    /// asking for its help raises Navigate or Help.
    /// </summary>
    public class Task : IVsTaskItem
    {
        public Task()
        {
            Priority = TaskPriority.Normal;
            Category = TaskCategory.Misc;
        }

        public string Text { get; set; }

        public string Document { get; set; }

        public int Line { get; set; }

        public int Column { get; set; }

        public TaskCategory Category { get; set; }

        public TaskPriority Priority { get; set; }

        public string HelpKeyword { get; set; }

        public bool CanDelete { get; set; }

        public bool Checked { get; set; }

        internal TaskProvider Owner { get; set; }

        public event EventHandler Navigate;

        public event EventHandler Help;

        public event EventHandler Deleted;

        protected virtual void OnNavigate(EventArgs e)
        {
            EventHandler handler = Navigate;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnHelp(EventArgs e)
        {
            EventHandler handler = Help;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnDeleted(EventArgs e)
        {
            EventHandler handler = Deleted;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        int IVsTaskItem.get_Priority(VSTASKPRIORITY[] ptpPriority)
        {
            ptpPriority[0] = (VSTASKPRIORITY)Priority;
            return VSConstants.S_OK;
        }

        int IVsTaskItem.put_Priority(VSTASKPRIORITY tpPriority)
        {
            Priority = (TaskPriority)tpPriority;
            return VSConstants.S_OK;
        }

        int IVsTaskItem.Category(VSTASKCATEGORY[] pCat)
        {
            pCat[0] = (VSTASKCATEGORY)Category;
            return VSConstants.S_OK;
        }

        /// <summary>
        /// Always 0 in this stub; the library's Task answers from its SubcategoryIndex property.
        /// </summary>
        int IVsTaskItem.SubcategoryIndex(out int pIndex)
        {
            pIndex = 0;
            return VSConstants.S_OK;
        }

        /// <summary>
        /// Always 0 in this stub; the library's Task answers from its ImageIndex property.
        /// </summary>
        int IVsTaskItem.ImageListIndex(out int pIndex)
        {
            pIndex = 0;
            return VSConstants.S_OK;
        }

        int IVsTaskItem.get_Checked(out int pfChecked)
        {
            pfChecked = Checked ? 1 : 0;
            return VSConstants.S_OK;
        }

        int IVsTaskItem.put_Checked(int fChecked)
        {
            Checked = fChecked != 0;
            return VSConstants.S_OK;
        }

        int IVsTaskItem.get_Text(out string pbstrName)
        {
            pbstrName = Text;
            return VSConstants.S_OK;
        }

        int IVsTaskItem.put_Text(string bstrName)
        {
            Text = bstrName;
            return VSConstants.S_OK;
        }

        int IVsTaskItem.Document(out string pbstrMkDocument)
        {
            pbstrMkDocument = Document;
            return VSConstants.S_OK;
        }

        int IVsTaskItem.Line(out int piLine)
        {
            piLine = Line;
            return VSConstants.S_OK;
        }

        int IVsTaskItem.Column(out int piCol)
        {
            piCol = Column;
            return VSConstants.S_OK;
        }

        int IVsTaskItem.CanDelete(out int pfCanDelete)
        {
            pfCanDelete = CanDelete ? 1 : 0;
            return VSConstants.S_OK;
        }

        /// <summary>
        /// Every field reads as read-only in this stub, whichever field is asked about; the
        /// library's Task answers per field, from whether its text, checked state or priority is
        /// editable.
        /// </summary>
        int IVsTaskItem.IsReadOnly(VSTASKFIELD field, out int pfReadOnly)
        {
            pfReadOnly = 1;
            return VSConstants.S_OK;
        }

        int IVsTaskItem.HasHelp(out int pfHasHelp)
        {
            pfHasHelp = Help != null || !string.IsNullOrEmpty(HelpKeyword) ? 1 : 0;
            return VSConstants.S_OK;
        }

        int IVsTaskItem.NavigateTo()
        {
            OnNavigate(EventArgs.Empty);
            return VSConstants.S_OK;
        }

        int IVsTaskItem.NavigateToHelp()
        {
            OnHelp(EventArgs.Empty);
            return VSConstants.S_OK;
        }

        int IVsTaskItem.OnFilterTask(int fVisible)
        {
            return VSConstants.S_OK;
        }

        /// <summary>The user deleted the task in the list: it leaves its provider.</summary>
        int IVsTaskItem.OnDeleteTask()
        {
            if (Owner != null)
            {
                Owner.Tasks.Remove(this);
            }
            OnDeleted(EventArgs.Empty);
            return VSConstants.S_OK;
        }
    }

    /// <summary>A task of the error list, with its severity and owning project.</summary>
    public class ErrorTask : Task, IVsErrorItem
    {
        public ErrorTask()
        {
            Category = TaskCategory.BuildCompile;
        }

        public TaskErrorCategory ErrorCategory { get; set; }

        public IVsHierarchy HierarchyItem { get; set; }

        int IVsErrorItem.GetHierarchy(out IVsHierarchy ppProject)
        {
            ppProject = HierarchyItem;
            return VSConstants.S_OK;
        }

        int IVsErrorItem.GetCategory(out uint pCategory)
        {
            pCategory = (uint)ErrorCategory;
            return VSConstants.S_OK;
        }
    }
}
