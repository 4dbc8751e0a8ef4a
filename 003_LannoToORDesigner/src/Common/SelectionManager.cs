/*
 * Finds, reads and changes what is selected in one ORDesignerDiagram. Shape selections go through
 * the diagram's main client view, and component selections go through an ISelectionService, which
 * is fetched once and then cached. SelectModelElement is the main entry point: it picks a path by
 * element type. A member property is selected as a row in its class shape's properties
 * compartment, which is expanded first if needed. A related method selects the whole diagram, then
 * hands the method to the selection service and moves focus to the method pane. Any other element
 * selects its own shape.
 */
using System.Collections;
using System.ComponentModel.Design;
using System.Windows.Forms;
using LannoTo.ORDesigner.UI.Diagrams;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling;
using LannoTo.ORDesigner.Resources;

namespace LannoTo.ORDesigner.Common {
    /// <summary>
    ///  Helper methods to manager the selection
    /// </summary>
    internal class SelectionManager {
        /// <summary>
        /// The diagram whose views and shapes every member reads; it is set once by the
        /// constructor.
        /// </summary>
        private ORDesignerDiagram diagram;
        /// <summary>
        /// Cached on the first read of SelectionService; it stays null until then.
        /// </summary>
        private ISelectionService selectionService;

        public SelectionManager(ORDesignerDiagram diagram) {
            this.diagram = diagram;
        }

        /// <summary>
        /// Return the Main Client view of the diagram
        /// </summary>
        internal DiagramClientView MainDiagramClientView
        {
            // Uses the active view's client view when there is one, otherwise the first client
            // view, and returns null when the diagram has no client views.
            get
            {
                if (diagram.ActiveDiagramView != null)
                {
                    return diagram.ActiveDiagramView.DiagramClientView;
                }
                else if (diagram.ClientViews.Count > 0)
                {
                    return diagram.ClientViews[0] as DiagramClientView;
                }
                return null;
            }
        }

        /// <summary>
        ///  Return all elements selected
        /// </summary>
        internal ICollection SelectedElements
        {
            get
            {
                return this.SelectionService.GetSelectedComponents();
            }
        }

        /// <summary>
        /// Return all shapes selected, this selections only include shapes in diagram and it's compartments
        /// </summary>
        internal SelectedShapesCollection SelectedShapes
        {
            // Null whenever MainDiagramClientView is null, so callers that use it directly need a
            // client view to exist.
            get
            {
                DiagramClientView viewContext = this.MainDiagramClientView;
                return viewContext != null ? viewContext.Selection : null;
            }
        }

        internal ISelectionService SelectionService {
            get {
                // Looked up once through the site of the first client view and reused on every
                // later call.
                if (this.selectionService == null) {
                    Control mainDiagramView = this.diagram.ClientViews[0] as Control;
                    selectionService = mainDiagramView.Site.GetService(typeof(ISelectionService)) as ISelectionService;
                }
                return selectionService;
            }
        }

        /// <summary>
        ///  Clear All Selections
        /// </summary>
        internal void ClearSelection() {
            // Passes an empty array, so SelectMethods clears the shape selection and then sets an
            // empty component selection.
            this.SelectMethods(new object[0]);
        }

        /// <summary>
        /// Makes a compartment's rows reachable before one is selected. The parent node shape is
        /// expanded, the compartment is shown and the compartment is expanded. It does nothing when
        /// DesignUtils.IsInUndoRedoRollback reports true for the compartment, or when the parent is
        /// not a NodeShape.
        /// </summary>
        private static void EnsureCompartmentExpanded(Compartment compartment) {
            if (!DesignUtils.IsInUndoRedoRollback(compartment)) {
                NodeShape nodeShape = compartment.ParentShape as NodeShape;
                // A transaction is opened only when at least one of the three states needs
                // changing, so an already open compartment causes no store change.
                if (nodeShape != null &&
                    (!nodeShape.IsExpanded ||
                    !compartment.IsExpanded ||
                    !compartment.IsVisible)) {
                    // All needed changes are grouped in one transaction named by
                    // ResourceStrings.Trans_ExpandShape and committed at the end.
                    using (Transaction transaction = compartment.Store.TransactionManager.BeginTransaction(ResourceStrings.Trans_ExpandShape)) {
                        if (!nodeShape.IsExpanded) {
                            nodeShape.IsExpanded = true;
                        }
                        if (!compartment.IsVisible) {
                            compartment.Show();
                        }
                        if (!compartment.IsExpanded) {
                            compartment.IsExpanded = true;
                        }
                        transaction.Commit();
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when the diagram has no shape for the element, and callers then leave the
        /// selection untouched.
        /// </summary>
        private DiagramItem FindDiagramItem(ModelElement c) {
            ShapeElement shape = this.diagram.FindShape(c);
            if (shape != null) {
                return new DiagramItem(shape);
            }
            return null;
        }

        /// <summary>
        ///  Move focus to MethodPane
        /// </summary>
        internal void FocusMethodPane() {
           var viewContext= this.diagram.View;
           // The focus moves only when the diagram has a view and that view's methods pane is
           // visible; otherwise the call does nothing.
           if (viewContext != null &&viewContext.MethodsPaneVisible) {
               viewContext.SetFocusToMethodPane(false);
           }
        }

        /// <summary>
        ///  Check whether the data context is among the selected elements
        /// </summary>
        public bool IsOnlyDataContextSelected() {
            // Returns true as soon as any selected component is an ORDesignerDiagram, whatever
            // else is selected with it.
            foreach (object o in this.SelectedElements) {
                if (o is ORDesignerDiagram) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True only when every selected component is a T; an empty selection also gives true,
        /// because the loop never runs.
        /// </summary>
        internal bool IsOnlyTypeSelected<T>() {
            foreach (object o in this.SelectedElements) {
                if (!(o is T)) {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Check whether the type provided is selected
        /// </summary>
        internal bool IsTypeSelected<T>() {
            // True when at least one selected component is a T; an empty selection gives false.
            foreach (object o in this.SelectedElements) {
                if (o is T) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        ///  Select an compartment item in the compartment denoted by index
        /// </summary>
        /// <param name="compartment">The compartment containing the items</param>
        /// <param name="index">The array index of the item, set -1 if you want to select the last item</param>
        /// <param name="editItem">whether the item should be editable</param>
        public void SelectCompartmentItem(ListCompartment compartment, int index, bool editItem) {
            if (compartment != null) {
                EnsureCompartmentExpanded(compartment);
                int itemCount = compartment.ListField.GetItemCount(compartment);
                // An index of -1 maps to the last row: with 4 items it becomes 3. With 0 items it
                // becomes -1, fails the range check below and nothing is selected. Other
                // out-of-range indexes are ignored the same way.
                int itemToSelect = (index != -1 ? index : itemCount - 1);
                if (itemToSelect >= 0 && itemToSelect < itemCount) {
                    MyListItemSubField subField = new MyListItemSubField(itemToSelect);
                    DiagramItem item = new DiagramItem(compartment, compartment.ListField, subField);
                    // Set replaces the current shape selection with this single row.
                    this.SelectedShapes.Set(item);
                    if (editItem) {
                        DiagramClientView viewContext = MainDiagramClientView;
                        if (viewContext != null) {
                            // Editing starts only when the row allows its value to be edited in
                            // the main client view.
                            if (subField.CanEditValue(compartment, compartment.ListField, viewContext)) {
                                this.SelectedShapes.EditValue(viewContext);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        ///  Select the whole diagram
        /// </summary>
        public void SelectDataContext() {
            DiagramItem context = new DiagramItem(diagram);
            var clientViews = this.diagram.ClientViews;
            // The same diagram item becomes the selection in every client view, not only in the
            // main one.
            foreach (DiagramClientView view in clientViews) {
                view.Selection.Set(context);
            }
        }

        /// <summary>
        ///   Select the last property in a data class
        /// </summary>
        public void SelectLastClassProperty(DataClass c, bool editItem) {
            if (c != null) {
                ClassShape classShape = diagram.FindShape(c) as ClassShape;
                if (classShape != null) {
                    ElementListCompartment compartment = classShape.PropertiesCompartment;
                    if (compartment != null) {
                        // Passes -1 so SelectCompartmentItem selects the last row; an empty
                        // compartment selects nothing.
                        this.SelectCompartmentItem(compartment, -1, editItem);
                    }
                }
            }
        }

        internal void SelectMemberProperty(MemberProperty property) {
            if (property != null && property.DataClass != null) {
                ClassShape classShape = diagram.FindShape(property.DataClass) as ClassShape;
                if (classShape != null) {
                    ElementListCompartment compartment = classShape.PropertiesCompartment;
                    if (compartment != null) {
                        // Finds the row by reference to the property and selects the first match
                        // without editing. Nothing is selected when the property is not in the
                        // compartment.
                        for (int i = 0; i < compartment.Items.Count; i++) {
                            if (compartment.Items[i] == property) {
                                this.SelectCompartmentItem(compartment, i, false);
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Select a method pane item
        /// </summary>
        internal void SelectMethod(RelatedMethod method) {
            this.SelectMethods(new RelatedMethod[] { method });
        }


        /// <summary>
        /// Select the method pane item
        /// </summary>
        internal void SelectMethods(ICollection methods) {
            // The shape selection is cleared first, and then the service selection is replaced by
            // the given collection.
            this.SelectedShapes.Clear();
            this.SelectionService.SetSelectedComponents(methods);
        }
        /// <summary>
        ///  Select the element in the designer
        /// </summary>
        public void SelectModelElement(ModelElement c) {
            if (c != null) {
                if (c is MemberProperty) {
                    this.SelectMemberProperty((c as MemberProperty));
                } else if (c is RelatedMethod) {
                    // The diagram is selected in every view first. SelectMethod then clears the
                    // main view's shape selection and gives the method to the selection service,
                    // and finally focus moves to the method pane.
                    this.SelectDataContext();
                    this.SelectMethod(c as RelatedMethod);
                    this.FocusMethodPane();
                } else {
                    DiagramItem item = this.FindDiagramItem(c);
                    if (item != null) {
                        this.SelectedShapes.Set(item);
                    }
                }
            }
        }
    }
}
