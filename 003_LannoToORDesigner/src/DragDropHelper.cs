/*
 * Tracks one drag-and-drop gesture over the designer diagram and turns an accepted drop into model
 * changes. OnDragOver runs FirstDrag whenever the dragged data object changes. FirstDrag resets
 * the shared LastDrag state and uses ShouldAllowDrop to decide whether the drag is handled with a
 * Copy effect. CanDragDrop then builds a DSRef from the data, records the mouse position and
 * stores both in LastDrag, where DropInfo and DropPoint expose them. The static DoDrop parses a
 * DSRef into the model inside one transaction while showing progress, then selects the resulting
 * entity shapes or tracked methods. FinishedDrag resets LastDrag and disposes the stored DSRef.
 */
namespace LannoTo.ORDesigner
{
    using System;
    using System.Linq;
    using System.Windows.Forms;

    using LannoTo.ORDesigner.Common;
    using LannoTo.ORDesigner.Extensibility;
    using LannoTo.ORDesigner.Resources;
    using LannoTo.ORDesigner.VSDesignerWrap;

    using Microsoft.VisualStudio.Modeling;
    using Microsoft.VisualStudio.Modeling.Diagrams;

    internal class DragDropHelper
    {
        private const string TypeName = "Microsoft.VisualStudio.ORDesigner.DragDropHelper";
        /// <summary>
        /// Mutable struct held in a field, so statements such as this.LastDrag.Clear() or
        /// this.LastDrag.Effect = ... change the stored state in place; copying it into a local
        /// first would lose those changes.
        /// </summary>
        private DragInfo LastDrag;

        // Methods
        public bool CanDragDrop(DiagramDragEventArgs e)
        {
            // Rejects the drop without touching state when there is no event or FirstDrag did not
            // accept the current data object.
            if (((null == e) || !this.LastDrag.ShouldHandle))
            {
                return false;
            }
            DSRef dropInfo = null;
            try
            {
                if (DSRef.IsSupported(e.Data))
                {
                    // The returned value is discarded; any exception thrown here is caught below
                    // and rejects the drop.
                    e.Data.GetData(typeof(object));
                    dropInfo = new DSRef(e.Data);
                }
            }
            catch (Exception exception)
            {
                // On failure the drop is rejected and neither the drop point nor DropInfo is
                // updated.
                DiagramUtils.LogError(exception);
                return false;
            }
            this.SetDropPoint(e.MousePosition);
            // DropInfo becomes null when the data is not in a DSRef-supported format, and the
            // return value follows it.
            this.LastDrag.DropInfo = dropInfo;
            return (null != dropInfo);
        }

        /// <summary>
        /// Does nothing when rootNode or the diagram's model element is null, and no status bar is
        /// created in that case. Exceptions are logged and rethrown, and the status bar is always
        /// cleared and disposed.
        /// </summary>
        public static void DoDrop(DSRef rootNode, ORDesignerDiagram ME, DataClass TheClass)
        {
            StatusBarHelper statusBar = null;
            try
            {
                DataContext modelElement = ME.ModelElement;
                if ((rootNode != null) && (modelElement != null))
                {
                    IModelBuilder modelBuilder = modelElement.ModelBuilder;
                    ITransaction trans;
                    statusBar = new StatusBarHelper();
                    statusBar.SetLabel(ResourceStrings.ProgressBar_DragDrop);
                    statusBar.SetProgress(0);

                    using (new HourglassHelper())
                    {
                        // Copies the point recorded by the diagram's Dragger so the arranger works
                        // from the place where the drop happened.
                        ME.Arranger.DropPoint = ME.Dragger.DropPoint;
                        using (ME.Arranger.BeginTracking())
                        {
                            // These tracking scopes enclose the parse; UpdateDropSelection later
                            // reads MethodHelper.Count and TrackedObjects.
                            using (ME.MethodHelper.BeginTracking())
                            {
                                // remove listening selectionchanged events.
                                ME.SelectionHelper.Listening = false;
                                try
                                {
                                    // Commit is reached only when Parse completes; an exception
                                    // skips it and leaves through the using block.
                                    using (trans = modelBuilder.BeginTransaction(ResourceStrings.Trans_DragDropSE))
                                    {
                                        rootNode.Parse(modelBuilder, TheClass, statusBar);
                                        statusBar.SetLabel(ResourceStrings.ProgressBar_UpdatingDiagram);
                                        statusBar.SetProgress(100);
                                        trans.Commit();
                                    }

                                    // Runs after the transaction is disposed, and passes false so
                                    // the view is not scrolled to the selection.
                                    UpdateDropSelection(ME, false);
                                }
                                catch (Exception exception2)
                                {
                                    DiagramUtils.LogError(exception2);
                                    throw;
                                }
                                finally
                                {
                                    // Restored in finally so selection events resume even when the
                                    // parse throws.
                                    ME.SelectionHelper.Listening = true;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                DiagramUtils.LogError(exception);
                throw;
            }
            finally
            {
                // Null only when the method returned early on null input.
                if (statusBar != null)
                {
                    statusBar.SetProgress(100);
                    statusBar.ClearBar();
                    statusBar.Dispose();
                    statusBar = null;
                }
            }
        }

        /// <summary>
        /// Keeps only entity class shapes from the current selection. When none remain and methods
        /// were tracked, the methods are selected instead. Otherwise the filtered set replaces the
        /// selection, which clears it when the set is empty.
        /// </summary>
        internal static void UpdateDropSelection(ORDesignerDiagram ME, bool ensureVisible)
        {
            var shapeCollection = FilterSelectionToClasses(ME);
            if (shapeCollection.Count == 0
                && ME.MethodHelper.Count > 0)
            {
                ME.SelectionManager.SelectMethods(ME.MethodHelper.TrackedObjects);
                return;
            }

            ME.SelectionManager.SelectedShapes.Set(shapeCollection);
            
            if( ensureVisible )
            {
                // Items without a shape are skipped, so EnsureVisible receives only real shape
                // elements.
                var elements = shapeCollection.Cast<DiagramItem>()
                    .Where( x => null != x.Shape )
                    .Select( x => x.Shape );

                ME.SelectionManager.MainDiagramClientView.EnsureVisible( elements.ToArray() );
            }
        }

        /// <summary>
        /// Returns an empty collection when the diagram is not an ORDesignerDiagram; otherwise it
        /// keeps selected items in their selection order.
        /// </summary>
        internal static DiagramItemCollection FilterSelectionToClasses(Diagram diagram)
        {
            var result = new DiagramItemCollection();
            var designer = diagram as ORDesignerDiagram;
            if (designer != null)
            { 
                foreach (DiagramItem item in designer.SelectionManager.SelectedShapes)
                {
                    var shape = item.Shape as ClassShape;
                    if (shape != null && shape.IsEntityClass)
                    {
                        result.Add(item);
                    }
                }
            }
            return result;
        }

        public void FinishedDrag()
        {
            this.LastDrag.Clear();
        }

        /// <summary>
        /// Returns true only when alwaysHandle is false and the drag was not accepted. It returns
        /// false when e is null, when a blocked stored procedure is dragged and when the event was
        /// handled.
        /// </summary>
        public bool OnDragOver(DiagramDragEventArgs e, bool isDataClass, bool exclusive, bool alwaysHandle)
        {
            if (null != e)
            {
                // Compares references, so the allow decision is computed once per data object and
                // reused on later drag-over events for the same object.
                if (!ReferenceEquals(this.LastDrag.Data, e.Data))
                {
                    this.FirstDrag(e, isDataClass, exclusive);
                }

                // Checked on every drag-over after FirstDrag. A match returns false without
                // setting Effect or Handled.
                if (
                    DesignerOptions.DisableStoreProcedure
                     && DSRef.IsSupported(e.Data))
                {
                    DSRef dsRef = new DSRef(e.Data);
                    if (dsRef.ContainsTypes(DSRef.DatabaseObject.StoredProcedure, true))
                        return false;
                }
                if (!alwaysHandle && !this.LastDrag.ShouldHandle)
                {
                    return true;
                }

                // With alwaysHandle true and an unaccepted drag, Effect is still None from Clear,
                // so the event is marked handled with no drop effect.
                e.Effect = this.LastDrag.Effect;
                e.Handled = true;
            }
            return false;
        }

        public void SetDropPoint(PointD pt)
        {
            this.LastDrag.DropPoint = pt;
        }

        /// <summary>
        /// Exceptions from ShouldAllowDrop are logged and leave the drag unaccepted, with
        /// ShouldHandle false and Effect None.
        /// </summary>
        private void FirstDrag(DiagramDragEventArgs e, bool isDataClass, bool exclusive)
        {
            this.LastDrag.Clear();
            this.LastDrag.Data = e.Data;

            try
            {
                if (ShouldAllowDrop(e.Data, isDataClass, exclusive))
                {
                    this.LastDrag.Effect = DragDropEffects.Copy;
                    this.LastDrag.ShouldHandle = true;
                }
            }
            catch (Exception exception)
            {
                DiagramUtils.LogError(exception);
            }
        }

        /// <summary>
        /// A data class target accepts only method-type database objects, while the data context
        /// accepts any type; the temporary DSRef is disposed after the check.
        /// </summary>
        internal static bool ShouldAllowDrop(IDataObject data, bool isDataClass, Boolean exclusive)
        {
            if (!DSRef.IsSupported(data))
            {
                return false;
            }

            using (var queryInfo = new DSRef(data))
            {
                if (isDataClass)
                {
                    return queryInfo.ContainsTypes(DSRef.DatabaseObject.MethodTypes, exclusive);
                }
                else //dataContext
                {
                    return queryInfo.ContainsTypes(DSRef.DatabaseObject.Any, exclusive);
                }
            }
        }

        internal static DiagramDragEventArgs ToDiagramDragEventArgs(DragEventArgs e, ModelElement element)
        {
            // Uses no prototype and the diagram found for the element.
            return ToDiagramDragEventArgs(e, (ElementGroupPrototype)null, DiagramUtils.GetDiagram(element));
        }

        /// <summary>
        /// Returns null when the diagram, its selection manager or client view is missing, or when
        /// construction throws, so callers must handle null.
        /// </summary>
        internal static DiagramDragEventArgs ToDiagramDragEventArgs(DragEventArgs e, ElementGroupPrototype prototype, ORDesignerDiagram diagram)
        {
            if (diagram != null && diagram.SelectionManager != null && diagram.SelectionManager.MainDiagramClientView != null)
            {
                try
                {
                    return new DiagramDragEventArgs(e, true, prototype, diagram.SelectionManager.MainDiagramClientView);
                }
                catch (Exception exception)
                {
                    DiagramUtils.LogError(exception);
                }
            }
            return null;
        }

        public LannoTo.ORDesigner.VSDesignerWrap.DSRef DropInfo
        {
            get
            {
                return this.LastDrag.DropInfo;
            }
        }

        public PointD DropPoint
        {
            get
            {
                return this.LastDrag.DropPoint;
            }
        }



        // Nested Types
        private struct DragInfo
        {
            public IDataObject Data;
            public bool ShouldHandle;
            public DragDropEffects Effect;
            public PointD DropPoint;
            public LannoTo.ORDesigner.VSDesignerWrap.DSRef DropInfo;

            /// <summary>
            /// Disposes the held DSRef, if any, and always nulls the field so it is not disposed
            /// twice.
            /// </summary>
            public void DisposeDSRef()
            {
                if (this.DropInfo != null)
                {
                    this.DropInfo.Dispose();
                }
                this.DropInfo = null;
            }

            /// <summary>
            /// Resets every field to its empty value, ending with disposal of the stored DSRef.
            /// </summary>
            public void Clear()
            {
                this.Data = null;
                this.Effect = DragDropEffects.None;
                this.ShouldHandle = false;
                this.DropPoint = PointD.Empty;
                this.DisposeDSRef();
            }
        }

    }
}
