// Stand-in for the DSL Tools command set (Microsoft.VisualStudio.Modeling.Shell CommandSet, CommonModelingCommands,
// DynamicStatusMenuCommand): the designer's commands are registered with the menu command service; the base
// commands select all shapes and delete the selected elements of the current diagram.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Linq;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Shell;

namespace Microsoft.VisualStudio.Modeling.Shell
{
    public class DynamicStatusMenuCommand : OleMenuCommand
    {
        public DynamicStatusMenuCommand(EventHandler statusHandler, EventHandler invokeHandler, CommandID id)
            : base(invokeHandler, null, statusHandler, id)
        {
        }

        public object Tag { get; set; }
    }

    public static class CommonModelingCommands
    {
        private static readonly Guid CommandSetGuid = new Guid("2a0f4d2b-0a1c-4a6f-9b41-6f4b5b1c1a01");

        public static readonly CommandID Properties = new CommandID(CommandSetGuid, 0x1);
        public static readonly CommandID ModelExplorerAddModelElement = new CommandID(CommandSetGuid, 0x2);
        public static readonly CommandID ModelExplorerDeleteAll = new CommandID(CommandSetGuid, 0x3);
    }

    public abstract class CommandSet
    {
        protected CommandSet(IServiceProvider serviceProvider)
        {
            ServiceProvider = serviceProvider;
        }

        public IServiceProvider ServiceProvider { get; private set; }

        protected IMenuCommandService MenuService
        {
            get { return (IMenuCommandService)ServiceProvider.GetService(typeof(IMenuCommandService)); }
        }

        /// <summary>The document view the shell reports as active.</summary>
        protected DiagramDocView CurrentDocView
        {
            get
            {
                IMonitorSelectionService monitor = ServiceProvider.GetService(typeof(IMonitorSelectionService)) as IMonitorSelectionService;
                return monitor == null ? null : monitor.CurrentDocumentView as DiagramDocView;
            }
        }

        protected ModelingDocData CurrentDocData
        {
            get { return CurrentDocView == null ? null : CurrentDocView.DocData; }
        }

        protected ICollection CurrentDocumentSelection
        {
            get { return CurrentDocView == null ? new ArrayList() : CurrentDocView.SelectedElements; }
        }

        protected ICollection CurrentSelection
        {
            // In this stub the current selection is always the document's. In the modeling shell
            // it follows whichever selection container is active, such as the model explorer.
            get { return CurrentDocumentSelection; }
        }

        protected object SingleSelection
        {
            get
            {
                ICollection selection = CurrentSelection;
                return selection.Count == 1 ? selection.Cast<object>().First() : null;
            }
        }

        /// <summary>Adds every command of GetMenuCommands to the menu command service.</summary>
        public void Initialize()
        {
            IMenuCommandService menuService = MenuService;
            if (menuService == null)
            {
                return;
            }
            foreach (MenuCommand command in GetMenuCommands())
            {
                menuService.AddCommand(command);
            }
        }

        protected virtual IList<MenuCommand> GetMenuCommands()
        {
            return new List<MenuCommand>
            {
                new DynamicStatusMenuCommand(OnStatusDelete, OnMenuDelete, StandardCommands.Delete),
                new DynamicStatusMenuCommand(OnStatusSelectAll, OnMenuSelectAll, StandardCommands.SelectAll)
            };
        }

        private void OnStatusDelete(object sender, EventArgs e)
        {
            MenuCommand command = (MenuCommand)sender;
            command.Visible = true;
            command.Enabled = CurrentDocumentSelection.OfType<ModelElement>().Any(s => !(s is Diagram));
        }

        private void OnMenuDelete(object sender, EventArgs e)
        {
            ProcessOnMenuDeleteCommand();
        }

        private void OnStatusSelectAll(object sender, EventArgs e)
        {
            ProcessOnStatusSelectAllCommand((MenuCommand)sender);
        }

        private void OnMenuSelectAll(object sender, EventArgs e)
        {
            ProcessOnMenuSelectAllCommand();
        }

        /// <summary>Deletes the selected elements and the model elements of the selected shapes (the shapes go with them) in one transaction.</summary>
        protected virtual void ProcessOnMenuDeleteCommand()
        {
            ModelingDocData docData = CurrentDocData;
            if (docData == null)
            {
                return;
            }
            List<ModelElement> elements = CurrentDocumentSelection.OfType<ModelElement>().Where(s => !(s is Diagram))
                .Select(s => s is ShapeElement ? ((ShapeElement)s).ModelElement ?? s : s).ToList();
            using (Transaction t = docData.Store.TransactionManager.BeginTransaction("Delete"))
            {
                foreach (ModelElement element in elements)
                {
                    element.Delete();
                }
                t.Commit();
            }
        }

        protected virtual void ProcessOnStatusSelectAllCommand(MenuCommand command)
        {
            command.Visible = true;
            command.Enabled = CurrentDocView != null && CurrentDocView.CurrentDiagram != null;
        }

        /// <summary>Selects every shape on the current diagram.</summary>
        protected virtual void ProcessOnMenuSelectAllCommand()
        {
            DiagramDocView view = CurrentDocView;
            if (view == null || view.CurrentDiagram == null || view.CurrentDesigner == null)
            {
                return;
            }
            DiagramItemCollection items = new DiagramItemCollection();
            foreach (ShapeElement shape in view.CurrentDiagram.NestedChildShapes)
            {
                items.Add(new DiagramItem(shape));
            }
            view.CurrentDesigner.Selection.Set(items);
        }
    }
}
