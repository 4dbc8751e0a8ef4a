// Stand-in for Visual Studio's managed package framework (Microsoft.VisualStudio.Shell).
using System;
using System.Collections.ObjectModel;
using Microsoft.VisualStudio.Shell.Interop;

namespace Microsoft.VisualStudio.Shell
{
    public enum TaskErrorCategory
    {
        Error,
        Warning,
        Message
    }

    public enum TaskCategory
    {
        All,
        BuildCompile,
        Comments,
        CodeSense,
        Shortcuts,
        User,
        Misc,
        Html
    }

    public enum TaskPriority
    {
        High,
        Normal,
        Low
    }

    /// <summary>
    /// A list of tasks that the shell's task list shows: the provider registers with the list
    /// service on its first refresh, and every change to Tasks refreshes it.
    /// </summary>
    public class TaskProvider : IVsTaskProvider, IDisposable
    {
        private IServiceProvider provider;
        private readonly TaskCollection tasks;
        private uint cookie;

        public TaskProvider(IServiceProvider provider)
        {
            if (provider == null)
            {
                throw new ArgumentNullException("provider");
            }
            this.provider = provider;
            tasks = new TaskCollection(this);
        }

        public TaskCollection Tasks
        {
            get { return tasks; }
        }

        public string ProviderName { get; set; }

        public Guid ProviderGuid { get; set; }

        protected virtual IVsTaskList VsTaskList
        {
            get { return GetService(typeof(SVsTaskList)) as IVsTaskList; }
        }

        protected object GetService(Type serviceType)
        {
            return provider == null ? null : provider.GetService(serviceType);
        }

        /// <summary>Tells the task list service that the tasks changed.</summary>
        public void Refresh()
        {
            IVsTaskList taskList = VsTaskList;
            if (taskList == null)
            {
                return;
            }
            if (cookie == 0)
            {
                ErrorHandler.ThrowOnFailure(taskList.RegisterTaskProvider(this, out cookie));
            }
            taskList.RefreshTasks(cookie);
        }

        public virtual void Show()
        {
            Refresh();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing && provider != null)
            {
                IVsTaskList taskList = VsTaskList;
                if (taskList != null && cookie != 0)
                {
                    taskList.UnregisterTaskProvider(cookie);
                }
                cookie = 0;
                provider = null;
            }
        }

        int IVsTaskProvider.EnumTaskItems(out IVsEnumTaskItems ppenum)
        {
            Task[] items = new Task[tasks.Count];
            tasks.CopyTo(items, 0);
            ppenum = new TaskEnumerator(items);
            return VSConstants.S_OK;
        }

        /// <summary>
        /// This stub has no image list and answers E_NOTIMPL; the library's TaskProvider hands over
        /// the handle of its ImageList property.
        /// </summary>
        int IVsTaskProvider.ImageList(out IntPtr phImageList)
        {
            phImageList = IntPtr.Zero;
            return VSConstants.E_NOTIMPL;
        }

        /// <summary>
        /// Reports no subcategories and ignores both arguments in this stub; the library's
        /// TaskProvider copies in the names from its Subcategories list.
        /// </summary>
        int IVsTaskProvider.SubcategoryList(uint cbstr, string[] rgbstr, out uint pcActual)
        {
            pcActual = 0;
            return VSConstants.S_OK;
        }

        int IVsTaskProvider.ReRegistrationKey(out string pbstrKey)
        {
            pbstrKey = null;
            return VSConstants.E_NOTIMPL;
        }

        int IVsTaskProvider.OnTaskListFinalRelease(IVsTaskList pTaskList)
        {
            cookie = 0;
            return VSConstants.S_OK;
        }

        /// <summary>The provider's tasks; adding, removing or clearing refreshes the task list.</summary>
        public class TaskCollection : Collection<Task>
        {
            private readonly TaskProvider owner;

            internal TaskCollection(TaskProvider owner)
            {
                this.owner = owner;
            }

            protected override void InsertItem(int index, Task item)
            {
                item.Owner = owner;
                base.InsertItem(index, item);
                owner.Refresh();
            }

            protected override void RemoveItem(int index)
            {
                this[index].Owner = null;
                base.RemoveItem(index);
                owner.Refresh();
            }

            protected override void ClearItems()
            {
                foreach (Task task in this)
                {
                    task.Owner = null;
                }
                base.ClearItems();
                owner.Refresh();
            }
        }

        private sealed class TaskEnumerator : IVsEnumTaskItems
        {
            private readonly Task[] items;
            private int next;

            internal TaskEnumerator(Task[] items)
            {
                this.items = items;
            }

            public int Next(uint celt, IVsTaskItem[] rgelt, uint[] pceltFetched)
            {
                uint fetched = 0;
                while (fetched < celt && next < items.Length)
                {
                    rgelt[fetched++] = items[next++];
                }
                if (pceltFetched != null && pceltFetched.Length > 0)
                {
                    pceltFetched[0] = fetched;
                }
                return fetched == celt ? VSConstants.S_OK : VSConstants.S_FALSE;
            }

            public int Skip(uint celt)
            {
                next = (int)Math.Min(items.Length, next + celt);
                return VSConstants.S_OK;
            }

            public int Reset()
            {
                next = 0;
                return VSConstants.S_OK;
            }

            public int Clone(out IVsEnumTaskItems ppenum)
            {
                ppenum = new TaskEnumerator(items) { next = next };
                return VSConstants.S_OK;
            }
        }
    }

    /// <summary>The provider whose tasks the shell's error list shows.</summary>
    public class ErrorListProvider : TaskProvider
    {
        public ErrorListProvider(IServiceProvider provider)
            : base(provider)
        {
        }

        protected override IVsTaskList VsTaskList
        {
            get { return GetService(typeof(SVsErrorList)) as IVsTaskList; }
        }

        /// <summary>Refreshes the error list and brings it to the front.</summary>
        public override void Show()
        {
            base.Show();
            IVsErrorList errorList = GetService(typeof(SVsErrorList)) as IVsErrorList;
            if (errorList != null)
            {
                errorList.BringToFront();
            }
        }
    }
}
