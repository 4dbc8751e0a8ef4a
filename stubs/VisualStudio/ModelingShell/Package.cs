// Stand-in for the DSL Tools shell package support (Microsoft.VisualStudio.Modeling.Shell ModelingPackage,
// Modeling.Design.ModelingToolboxItem, IMonitorSelectionService, ModelElementLocator, ProvideRelatedFileAttribute, PackageUtility).
// The package offers its toolbox items when the shell initializes the toolbox, registers its tool windows, and
// follows the active document window through the shell's selection monitor.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;

namespace Microsoft.VisualStudio.Modeling.Design
{
    /// <summary>A toolbox item that creates elements from its prototype when dropped.</summary>
    [Serializable]
    public class ModelingToolboxItem : ToolboxItem
    {
        public ModelingToolboxItem(string id, int position, string displayName, Bitmap bitmap, string tabNameId, string tabName, string f1Keyword, string description, ElementGroupPrototype prototype, ICollection filters)
        {
            Id = id;
            Position = position;
            DisplayName = displayName;
            Bitmap = bitmap;
            TabNameId = tabNameId;
            TabName = tabName;
            F1Keyword = f1Keyword;
            Description = description;
            Prototype = prototype;
            Filter = filters;
        }

        public string Id { get; private set; }
        public int Position { get; private set; }
        public string TabNameId { get; private set; }
        public string TabName { get; private set; }
        public string F1Keyword { get; private set; }
        public ElementGroupPrototype Prototype { get; private set; }
    }
}

namespace Microsoft.VisualStudio.Modeling.Shell
{
    using Microsoft.VisualStudio.Modeling.Design;

    /// <summary>
    /// In this stub the interface has only the active document view and its change event, while the
    /// public IMonitorSelectionService also reports changes of the selection and of the active
    /// window.
    /// </summary>
    public interface IMonitorSelectionService
    {
        object CurrentDocumentView { get; }
        event EventHandler<MonitorSelectionEventArgs> DocumentWindowChanged;
    }

    public class MonitorSelectionEventArgs : EventArgs
    {
        public MonitorSelectionEventArgs(object oldValue, object newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public object OldValue { get; private set; }
        public object NewValue { get; private set; }
    }

    /// <summary>Follows the shell's active document frame (SVsShellMonitorSelection) and keeps its doc view.</summary>
    public class MonitorSelectionService : IMonitorSelectionService, IVsSelectionEvents
    {
        private const uint DocumentFrameElement = (uint)Microsoft.VisualStudio.Shell.Interop.Constants.SEID_DocumentFrame;

        public MonitorSelectionService(IServiceProvider serviceProvider)
        {
            IVsMonitorSelection monitor = serviceProvider.GetService(typeof(SVsShellMonitorSelection)) as IVsMonitorSelection;
            if (monitor != null)
            {
                uint cookie;
                monitor.AdviseSelectionEvents(this, out cookie);
                object frame;
                if (monitor.GetCurrentElementValue(DocumentFrameElement, out frame) == VSConstants.S_OK)
                {
                    CurrentDocumentView = DocViewOf(frame);
                }
            }
        }

        public object CurrentDocumentView { get; private set; }
        public event EventHandler<MonitorSelectionEventArgs> DocumentWindowChanged;

        private static object DocViewOf(object frame)
        {
            IVsWindowFrame windowFrame = frame as IVsWindowFrame;
            object docView = null;
            if (windowFrame != null)
            {
                windowFrame.GetProperty((int)__VSFPROPID.VSFPROPID_DocView, out docView);
            }
            return docView;
        }

        int IVsSelectionEvents.OnElementValueChanged(uint elementid, object varValueOld, object varValueNew)
        {
            if (elementid == DocumentFrameElement)
            {
                object old = CurrentDocumentView;
                CurrentDocumentView = DocViewOf(varValueNew);
                EventHandler<MonitorSelectionEventArgs> handler = DocumentWindowChanged;
                if (handler != null && old != CurrentDocumentView)
                {
                    handler(this, new MonitorSelectionEventArgs(old, CurrentDocumentView));
                }
            }
            return VSConstants.S_OK;
        }

        /// <summary>
        /// This stub drops selection changes and raises nothing for them, while the public monitor
        /// selection service raises its SelectionChanged event for them.
        /// </summary>
        int IVsSelectionEvents.OnSelectionChanged(IVsHierarchy pHierOld, uint itemidOld, IVsMultiItemSelect pMISOld, ISelectionContainer pSCOld, IVsHierarchy pHierNew, uint itemidNew, IVsMultiItemSelect pMISNew, ISelectionContainer pSCNew)
        {
            return VSConstants.S_OK;
        }

        int IVsSelectionEvents.OnCmdUIContextChanged(uint dwCmdUICookie, int fActive)
        {
            return VSConstants.S_OK;
        }
    }

    public class ModelElementLocator
    {
        public ModelElementLocator(IServiceProvider serviceProvider)
        {
            ServiceProvider = serviceProvider;
        }

        public IServiceProvider ServiceProvider { get; private set; }
    }

    /// <summary>
    /// Base of a designer package: offers the toolbox items of CreateToolboxItems when the shell initializes or
    /// upgrades the toolbox, provides IMonitorSelectionService, and keeps the tool windows it adds.
    /// </summary>
    public abstract class ModelingPackage : Package
    {
        private readonly List<Type> toolWindowTypes = new List<Type>();

        protected ModelingPackage()
        {
            ToolboxInitialized += OnToolboxChanged;
            ToolboxUpgraded += OnToolboxChanged;
        }

        protected override void Initialize()
        {
            base.Initialize();
            AddService(typeof(IMonitorSelectionService), (container, type) => new MonitorSelectionService(this), true);
        }

        protected virtual IList<ModelingToolboxItem> CreateToolboxItems()
        {
            return new List<ModelingToolboxItem>();
        }

        /// <summary>Registers a tool window type; the window is created when the shell or the package asks for it.</summary>
        protected void AddToolWindow(Type toolWindowType)
        {
            if (!toolWindowTypes.Contains(toolWindowType))
            {
                toolWindowTypes.Add(toolWindowType);
            }
        }

        private void OnToolboxChanged(object sender, EventArgs e)
        {
            IToolboxService toolbox = GetService(typeof(IToolboxService)) as IToolboxService;
            if (toolbox == null)
            {
                return;
            }
            foreach (ModelingToolboxItem item in CreateToolboxItems())
            {
                toolbox.AddToolboxItem(item, item.TabName);
            }
        }
    }

    public enum RelatedFileType
    {
        FileName = 1,
        Extension = 2
    }

    /// <summary>Registers a file that goes with the designer's files (e.g. the generated code beside a model).</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class ProvideRelatedFileAttribute : RegistrationAttribute
    {
        public ProvideRelatedFileAttribute(string fileExtension, string relatedFileExtension)
        {
            FileExtension = fileExtension;
            RelatedFileExtension = relatedFileExtension;
        }

        public string FileExtension { get; private set; }
        public string RelatedFileExtension { get; private set; }
        public string ProjectSystem { get; set; }
        public RelatedFileType FileOptions { get; set; }
    }

    public static class PackageUtility
    {
        public static int ShowMessageBox(IServiceProvider serviceProvider, string message)
        {
            return ShowMessageBox(serviceProvider, message, OLEMSGBUTTON.OLEMSGBUTTON_OK, OLEMSGDEFBUTTON.OLEMSGDEFBUTTON_FIRST, OLEMSGICON.OLEMSGICON_INFO);
        }

        /// <summary>Shows the message through the shell's IVsUIShell; returns the button pressed (0 without a shell).</summary>
        public static int ShowMessageBox(IServiceProvider serviceProvider, string message, OLEMSGBUTTON buttons, OLEMSGDEFBUTTON defaultButton, OLEMSGICON icon)
        {
            IVsUIShell uiShell = serviceProvider == null ? null : serviceProvider.GetService(typeof(SVsUIShell)) as IVsUIShell;
            int result = 0;
            if (uiShell != null)
            {
                Guid empty = Guid.Empty;
                uiShell.ShowMessageBox(0, ref empty, null, message, null, 0, buttons, defaultButton, icon, 0, out result);
            }
            return result;
        }
    }
}
