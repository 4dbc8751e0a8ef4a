/*
 * Presents a data-context model as a diagram and handles its editing behaviour on top of the base
 * diagram class. It records each shape it creates and handles mouse and drag events, including
 * middle-button panning and dropping model tree nodes to create class shapes with their
 * connectors. It runs a three-pass auto layout with temporary fixed-flag overrides, and before
 * each commit moves inheritance connectors ahead of similar association connectors. After an outer
 * transaction that changed model elements it revalidates the model, and store event handlers keep
 * the compartments of class shapes in step with model changes. It also draws a grid, builds the
 * watermark with clickable tool-window links, and reads non-public framework members through
 * reflection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using LannoTo.ORDesigner.Modeling.Shell;
using LannoTo.ORDesigner.UI;
using LannoTo.ORDesigner.UI.Diagrams;
using LannoTo.ORDesigner.Common;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Diagrams.GraphObject;

namespace LannoTo.ORDesigner
{
    internal class ORDesignerDiagram : ORDesignerDiagramBase
    {
        /// <summary>
        /// Shared by every diagram instance and created once by InitWatermarkLinks, using character
        /// offsets found in the text of the first label passed in.
        /// </summary>
        private static LinkLabel.Link _serverExplorerLink;
        private static LinkLabel.Link _toolboxLink;

        private SelectionHelper _selectionHelper;
        private LannoTo.ORDesigner.Common.SelectionManager _SelectionManager;
        /// <summary>
        /// Gets the drop point before base drop handling, and OnTransactionCommitting calls it on
        /// every commit.
        /// </summary>
        [NonSerialized]
        internal AutoArrangeHelper Arranger;
        [NonSerialized]
        internal DragDropHelper Dragger;
        internal AddMethodHelper MethodHelper;

        /// <summary>
        /// One-shot request read by AfterLoadLayout, which runs the layout and then clears the
        /// flag.
        /// </summary>
        internal bool _AutoLayoutAfterLoad;

        /// <summary>
        /// ChildShapes is set up here so that CreateChildShape can append to it.
        /// </summary>
        public ORDesignerDiagram(Partition partition, params PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
            this.Arranger = new AutoArrangeHelper();
            this.MethodHelper = new AddMethodHelper();
            this.Dragger = new DragDropHelper();
            this.ChildShapes = new List<ShapeElement>();
        }

        /// <summary>
        /// Returns null rather than throwing when the underlying element is not a DataContext, so
        /// callers such as ValidateDiagram must handle null.
        /// </summary>
        new internal DataContext ModelElement
        {
            get
            {
                DataContext dataContext = base.ModelElement as DataContext;
                return dataContext;
            }
            set
            {
                base.ModelElement = value;
            }
        }

        /// <summary>
        /// Created on first access and reused for the lifetime of the diagram, like
        /// SelectionManager below.
        /// </summary>
        internal SelectionHelper SelectionHelper
        {
            get
            {
                if (this._selectionHelper == null)
                {
                    this._selectionHelper = new SelectionHelper(this);
                }
                return this._selectionHelper;
            }
        }

        internal LannoTo.ORDesigner.Common.SelectionManager SelectionManager
        {
            get
            {
                if (this._SelectionManager == null)
                {
                    this._SelectionManager = new LannoTo.ORDesigner.Common.SelectionManager(this);
                }
                return this._SelectionManager;
            }
        }

        internal LannoTo.ORDesigner.Extensibility.IView View { get; set; }

        /// <summary>
        /// Falls back to a resource string when the project utility gives null or empty text.
        /// WatermarkText puts this text into the watermark and InitWatermarkLinks searches for it
        /// there, so both must read the same value.
        /// </summary>
        internal static string ExplorerLink
        {
            get
            {
                string title = LannoTo.ORDesigner.VSDesignerWrap.VSProjectUtil.ServerExplorerTitle;
                if (string.IsNullOrEmpty(title))
                {
                    title = LannoTo.ORDesigner.Resources.ResourceStrings.DesignerWatermarkExplorerLink;
                }
                return title;
            }
        }

        /// <summary>
        /// Zoom expressed as a whole percentage. The getter truncates, so a factor of 1.257 reads
        /// as 125. Setting 80 zooms to a factor of 0.8 around the centre of the view.
        /// </summary>
        internal int ZoomLevel
        {
            get
            {
                return ((int)(this.SelectionManager.MainDiagramClientView.ZoomFactor * 100));
            }
            set
            {
                float zoomFactor = ((float)value) / 100;
                this.SelectionManager.MainDiagramClientView.ZoomAtViewCenter(zoomFactor);
            }
        }

        /// <summary>
        /// Appends every shape the base produces to ChildShapes, so OnDragDrop and other callers
        /// can reach created shapes. Nothing in this class removes entries.
        /// </summary>
        protected override ShapeElement CreateChildShape(ModelElement element)
        {
            ShapeElement childShape = base.CreateChildShape(element);
            this.ChildShapes.Add(childShape);
            return childShape;
        }

        public List<ShapeElement> ChildShapes { get; private set; }

		public void PersistZoomLevel()
		{
		}
        /// <summary>
        /// A right click selects the data context before base handling. A middle click stores the
        /// start point that OnMouseMove uses for panning.
        /// </summary>
        public override void OnMouseDown(DiagramMouseEventArgs e)
        {
            if (e != null)
            {
                if (e.Button == MouseButtons.Right)
                {
                    this.SelectionManager.SelectDataContext();
                }
                else if (e.Button == MouseButtons.Middle)
                {
                    prePoint = e.MousePosition;
                }
            }
            base.OnMouseDown(e);
        }
		/// <summary>
		/// Last mouse position of a middle-button pan. PointD.Empty means no pan is in progress.
		/// </summary>
		PointD prePoint;
		bool doDrap = false;
		bool mouseDownAtProperty = false;

		/// <summary>
		/// Releasing the middle button ends the pan by clearing prePoint, which OnMouseMove checks.
		/// Every mouse-up, of any button, also goes to the properties drag helper.
		/// </summary>
		public override void OnMouseUp(DiagramMouseEventArgs e)
		{
			if (e != null && e.Button == MouseButtons.Middle)
			{
				doDrap = false;
				prePoint = PointD.Empty;
			}

		    UI.PropertiesDragDropHelper.OnMouseUp(this, e);
			base.OnMouseUp(e);
		}

        public override void OnKeyDown(DiagramKeyEventArgs e)
        {
            base.OnKeyDown(e);
        }
        /// <summary>
        /// Handles two kinds of drop. A dropped ModelElementTreeNode gets a class shape plus
        /// connectors for all of its associations and inheritances. Then the drop goes on to the
        /// Dragger when it accepts it, otherwise to base handling inside an Arranger tracking
        /// scope. Exceptions are logged and rethrown.
        /// </summary>
        public override void OnDragDrop(DiagramDragEventArgs e)
        {
            try
            {
                object data = e.Data.GetData(typeof(ModelElementTreeNode));
                if (data != null)
                {
                    ModelElementTreeNode node = (ModelElementTreeNode)data;
                    DataClass dataClass = (DataClass)node.ModelElement;
                    List<ClassShape> list = new List<ClassShape>();
                    // Shapes are created on the diagram reported by DiagramUtils.CurrentDiagram,
                    // and all of them are committed together before any is moved.
                    using (Transaction t = this.Store.TransactionManager.BeginTransaction("LoadDiagram", true))
                    {
                        ORDesignerDiagram current = DiagramUtils.CurrentDiagram;
                        // Only a ClassShape result is kept for repositioning; connectors created
                        // in the loops below keep their default placement.
                        ClassShape shape = current.FixUpChildShapes(dataClass) as ClassShape;
                        if (shape != null)
                        {
                            list.Add(shape);
                        }
                        foreach (Association association in dataClass.AllAssociations)
                        {
                            current.FixUpChildShapes(association);
                        }
                        foreach (Inheritance inheritance in dataClass.AllInheritances)
                        {
                            current.FixUpChildShapes(inheritance);
                        }
                        if (t.IsActive)
                        {
                            t.Commit();
                        }
                    }
                    // A second transaction places the new class shapes at the mouse position,
                    // after the first one has committed them.
                    using (Transaction transaction2 = DiagramUtils.CurrentDiagram.Store.TransactionManager.BeginTransaction("LoadDiagram", true))
                    {
                        foreach (ClassShape classShape in list)
                        {
                            classShape.Location = e.MousePosition;
                        }
                        if (transaction2.IsActive)
                        {
                            transaction2.Commit();
                        }
                    }
                }
                // Tree-node drops also reach this check, so the Dragger or the base can still act
                // on the same data.
                if (this.Dragger.CanDragDrop(e))
                {
                    DragDropHelper.DoDrop(this.Dragger.DropInfo, this, null);
                    e.Handled = true;
                }
                else
                {
                    // When the user did not choose the drop location, the Arranger gets
                    // PointD.Empty instead of the mouse position.
                    PointD nullPoint = e.IsDropLocationUserSpecified? e.MousePosition: PointD.Empty;
                    this.Arranger.DropPoint = nullPoint;
                    // Base drop handling runs inside the tracking scope, which is disposed as soon
                    // as the base call returns or throws.
                    using (Arranger.BeginTracking())
                    {
                        base.OnDragDrop(e);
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
                // Runs on success and on failure, so the Dragger is always told the drag ended.
                this.Dragger.FinishedDrag();
            }
        }

        /// <summary>
        /// Tree nodes are accepted as Copy without consulting the base. Other data reaches the base
        /// only when the Dragger's OnDragOver returns true.
        /// </summary>
        public override void OnDragOver(DiagramDragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(ModelElementTreeNode)))
            {
                e.Effect = DragDropEffects.Copy;
            }
            else if (this.Dragger.OnDragOver(e, false, false, false))
            {
                base.OnDragOver(e);
            }
        }

        /// <summary>
        /// Pans the view while the middle button is held. Moves smaller than half the grid size on
        /// both axes are ignored, and prePoint is not updated for them, so small moves add up until
        /// one crosses the threshold. The world-space delta is divided by the non-public
        /// ScrollUnitLength and truncated: a move of 0.5 with a unit length of 0.1 scrolls 5 steps,
        /// while 0.05 scrolls 0.
        /// </summary>
        public override void OnMouseMove(DiagramMouseEventArgs e)
		{
			if (e.Button == MouseButtons.Middle && prePoint != PointD.Empty)
			{
				DiagramClientView view = (DiagramClientView)this.ClientViews[0];

				double xMove = e.MousePosition.X - prePoint.X;
				double yMove = e.MousePosition.Y - prePoint.Y;

				double gridSize = this.GridSize;
				if (Math.Abs(xMove) >= gridSize/2 || Math.Abs(yMove) >= gridSize/2)
				{
					PropertyInfo scrollUnitLengthInfo = typeof(DiagramClientView).GetProperty("ScrollUnitLength", BindingFlags.NonPublic | BindingFlags.Instance);
					double scrollUnitLength = (double)scrollUnitLengthInfo.GetValue(view, null);

					view.HorizontalScrollPosition += (int)(xMove / scrollUnitLength);
					view.VerticalScrollPosition += (int)(yMove / scrollUnitLength);
					view.Invalidate();

					prePoint = e.MousePosition;
				}
			}

			base.OnMouseMove(e);
		}

        public override void OnMouseEnter(DiagramPointEventArgs e)
        {
            UI.PropertiesDragDropHelper.OnMouseEnter(this, e);
            base.OnMouseEnter(e);
        }
		public override void OnMouseLeave(DiagramPointEventArgs e)
		{
			UI.PropertiesDragDropHelper.OnMouseLeave(this, e);
			base.OnMouseLeave(e);
		}
        private DiagramClientView DiagramClientView
        {
            get { return (DiagramClientView)this.ClientViews[0]; }
        }

        /// <summary>
        /// Converts a world location into scroll positions with the same reflected
        /// ScrollUnitLength. For example, X = 2.0 with a unit length of 0.25 gives a horizontal
        /// position of 8.
        /// </summary>
        private void SetViewLocation(PointD viewLocation)
        {
            PropertyInfo scrollUnitLengthInfo = typeof(DiagramClientView).GetProperty("ScrollUnitLength", BindingFlags.NonPublic | BindingFlags.Instance);
            double scrollUnitLength = (double)scrollUnitLengthInfo.GetValue(this.DiagramClientView, new object[0]);
            this.DiagramClientView.HorizontalScrollPosition = ((int)(viewLocation.X / scrollUnitLength));
            this.DiagramClientView.VerticalScrollPosition = ((int)(viewLocation.Y / scrollUnitLength));
            this.DiagramClientView.Invalidate();
        }

        internal void NavigateFirst()
        {
            this.NavagateToItemOrDiagram(base.FindFirstChild(true));
        }

        internal void NavigateLast()
        {
            this.NavagateToItemOrDiagram(base.FindLastChild(true));
        }

        /// <summary>
        /// For a non-null item, the base moves focus to it within the current selection and the
        /// selection then becomes the focused item or its ancestor. With no item, for example on an
        /// empty diagram, the data context is selected instead.
        /// </summary>
        internal void NavagateToItemOrDiagram(DiagramItem item)
        {
            if (item != null)
            {
                SelectedShapesCollection shapes = this.SelectionManager.SelectedShapes;
                base.NavigateTo(item, shapes);
                shapes.SelectFocusedItemOrAncestor();
            }
            else
            {
                this.SelectionManager.SelectDataContext();
            }
        }

        /// <summary>
        /// The Contains checks stop the shared links from being added to the same label twice. The
        /// click handler is attached on each call.
        /// </summary>
        public void AddWatermarkLinks(DiagramWatermark linkLabel)
        {
            if (linkLabel != null)
            {
                if ((_serverExplorerLink == null) || (_toolboxLink == null))
                {
                    this.InitWatermarkLinks(linkLabel);
                }
                if (!linkLabel.Links.Contains(_serverExplorerLink))
                {
                    linkLabel.Links.Add(_serverExplorerLink);
                }
                if (!linkLabel.Links.Contains(_toolboxLink))
                {
                    linkLabel.Links.Add(_toolboxLink);
                }
                linkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(ClickedWatermarkLink);
            }
        }

        /// <summary>
        /// LinkData holds the Guid of the tool window to open. A non-Guid value or Guid.Empty is
        /// ignored, and nothing happens when no IUIService is available.
        /// </summary>
        private static void ClickedWatermarkLink(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (sender is LinkLabel && e.Link.LinkData is Guid)
            {
                Guid linkData = (Guid)e.Link.LinkData;
                if (linkData != Guid.Empty)
                {
                    System.Windows.Forms.Design.IUIService uiService = Services.IUIService;
                    if (uiService != null)
                    {
                        uiService.ShowToolWindow(linkData);
                    }
                }
            }
        }

        /// <summary>
        /// Each link's range comes from a case-insensitive search of the label text for the link
        /// text. The links are static and created only once, so every label that later gets them
        /// must carry the same watermark text.
        /// </summary>
        private void InitWatermarkLinks(DiagramWatermark linkLabel)
        {
            int start;
            int length;
            string str;

            if (_serverExplorerLink == null)
            {
                str = ExplorerLink;
                start = linkLabel.Text.IndexOf(str, StringComparison.OrdinalIgnoreCase);
                length = str.Length;
                _serverExplorerLink = new LinkLabel.Link(start, length, StandardToolWindows.ServerExplorer);
            }
            if (_toolboxLink == null)
            {
                str = LannoTo.ORDesigner.Resources.ResourceStrings.DesignerWatermarkToolboxLink;
                start = linkLabel.Text.IndexOf(str, StringComparison.OrdinalIgnoreCase);
                length = str.Length;
                _toolboxLink = new LinkLabel.Link(start, length, StandardToolWindows.Toolbox);
            }
        }

        /// <summary>
        /// Inserts the explorer title and the toolbox text into the format string, which lets
        /// InitWatermarkLinks find both texts later. Literal backslash-n sequences from the
        /// resource become real line breaks.
        /// </summary>
        public override string WatermarkText
        {
            get
            {
                // get the watermark format and arguments
                string format = LannoTo.ORDesigner.Resources.ResourceStrings.VEDesignerWatermark;

                string watermark = string.Format(CultureInfo.CurrentUICulture, format, ExplorerLink, LannoTo.ORDesigner.Resources.ResourceStrings.DesignerWatermarkToolboxLink);

                watermark = watermark.Replace("\\n", "\n");
                return watermark;
            }
        }

        /// <summary>
        /// A diagram with no nested shapes is left untouched, and no transaction is opened.
        /// </summary>
        public void AutoLayoutDiagram()
        {
            if (this.NestedChildShapes.Count <= 0)
            {
                return;
            }
            this.AutoLayoutDiagram(this.NestedChildShapes);
        }

        /// <summary>
        /// Sorts shapes into three groups: class shapes in an inheritance hierarchy (with a base
        /// class or derived classes), inheritance connectors, and everything else. It then runs
        /// three layout passes and a reroute in one transaction. Any exception is logged and
        /// swallowed, and the transaction is then disposed without a commit.
        /// </summary>
        public void AutoLayoutDiagram(IList shapes)
        {
            try
            {
                using (new HourglassHelper())
                {
                    List<ShapeElement> edges = new List<ShapeElement>();
                    List<ShapeElement> seens = new List<ShapeElement>();
                    List<ShapeElement> unseens = new List<ShapeElement>();
                    foreach (ShapeElement element in shapes)
                    {
                        // A class counts as part of a hierarchy when it has at least one derived
                        // class or a base class; a ClassShape with no model element goes to the
                        // other group.
                        if (element is ClassShape && (element as ClassShape).ModelElement != null && ((element as ClassShape).ModelElement.DerivedClasses.Count > 0 || (element as ClassShape).ModelElement.BaseClass != null))
                        {
                            seens.Add(element);
                            continue;
                        }
                        if (element is InheritanceConnector)
                        {
                            edges.Add(element);
                            continue;
                        }
                        unseens.Add(element);
                    }
                    using (Transaction transaction = this.Store.TransactionManager.BeginTransaction(LannoTo.ORDesigner.Resources.ResourceStrings.Trans_AutoLayoutDiagram))
                    {
                        // 认为有继承关系的类是比较重要的，放在图表上方
                        using (new SaveLayoutFlags(seens, (VGNodeFixedStates)9))
                        {
                            // First pass lays out the whole input while the hierarchy classes
                            // carry the overriding fixed flags. Their previous flags come back
                            // when the using block ends.
                            this.AutoLayoutShapeElements(shapes, (VGRoutingStyle)0, (PlacementValueStyle)2, false);
                        }
                        // 其它不需要移动的节点不需要移动
                        using (new SaveLayoutFlags(unseens, (VGNodeFixedStates)1))
                        {
                            // Second pass over the whole input, with a different routing and
                            // placement and the remaining shapes held by their own flag override.
                            this.AutoLayoutShapeElements(shapes, (VGRoutingStyle)3, (PlacementValueStyle)3, false);
                        }
                        // Every shape in the input carries the override while only the inheritance
                        // connectors are laid out in the third pass.
                        using (new SaveLayoutFlags(shapes, (VGNodeFixedStates)1))
                        {
                            this.AutoLayoutShapeElements(edges, (VGRoutingStyle)1, (PlacementValueStyle)0, false);
                        }

                        // Connectors are rerouted after all three passes so their paths match the
                        // final shape positions.
                        RunHandleLineRouting();

                        transaction.Commit();
                    }
                }
            }
            catch (Exception ex)
            {
                DiagramUtils.LogError(ex);
            }
        }

        /// <summary>
        /// Calls Reroute and then, through reflection, a parameterless method named
        /// HandleLineRouting on the runtime type when one exists. Any failure is logged and does
        /// not undo the layout.
        /// </summary>
        private void RunHandleLineRouting()
        {
            try
            {
                this.Reroute();
                var methodInfo = this.GetType().GetMethod("HandleLineRouting", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
                if (methodInfo != null) methodInfo.Invoke(this, null);
            }
            catch (Exception exception)
            {
                DiagramUtils.LogError(exception);
            }
        }

        /// <summary>
        /// Scope object that saves the LayoutObjectFixedFlags of each NodeShape when created, can
        /// apply one value to all of them, and restores the saved values on Dispose. The saved
        /// values are matched by index, so the list must not change between creation and disposal.
        /// </summary>
        private sealed class SaveLayoutFlags : IDisposable
        {
            #region Ctor & Dispose & Restore

            public SaveLayoutFlags(IList elements)
            {
                this.Elements = elements;
                Save();
            }

            public SaveLayoutFlags(IList elements, VGNodeFixedStates flags)
                : this(elements)
            {
                this.SetFlags(flags);
            }

            public void Dispose()
            {
                Restore();
            }

            void Restore()
            {
                for (int i = 0; i < Elements.Count; i++)
                {
                    NodeShape model = Elements[i] as NodeShape;
                    if (model != null)
                    {
                        model.LayoutObjectFixedFlags = SavedFlags[i];
                    }
                }
            }
            void Save()
            {
                // Sized to the whole list so indices match Elements even when some entries are not
                // NodeShapes; those slots stay at the default and are never read back.
                this.SavedFlags = new VGNodeFixedStates[Elements.Count];
                for (int i = 0; i < Elements.Count; i++)
                {
                    NodeShape model = Elements[i] as NodeShape;
                    if (model != null)
                    {
                        this.SavedFlags[i] = model.LayoutObjectFixedFlags;
                    }
                }
            }

            public void SetFlags(VGNodeFixedStates flags)
            {
                for (int i = 0; i < Elements.Count; i++)
                {
                    NodeShape model = Elements[i] as NodeShape;
                    if (model != null)
                    {
                        model.LayoutObjectFixedFlags = flags;
                    }
                }
            }
            #endregion

            readonly IList Elements;
            VGNodeFixedStates[] SavedFlags;
        }

        /// <summary>
        /// Revalidates only after an outer transaction that has pending changes and touched
        /// something other than presentation elements. Moving a shape alone does not trigger
        /// validation, while renaming a property does.
        /// </summary>
        public void OnTransactionCommitted(object o, TransactionCommitEventArgs e)
        {
            if (e.Transaction.Parent == null && e.Transaction.HasPendingChanges && 
                !TransactionOnlyAffectsPresentationElements(e.Transaction))
            {
                ValidateDiagram(this.ModelElement);
            }
        }

        /// <summary>
        /// Resets validation, validates the context and its children, clears the error-list entries
        /// for this context, and then publishes the new results. A null context, as the
        /// ModelElement getter returns for other element types, does nothing.
        /// </summary>
        internal static void ValidateDiagram(DataContext dc)
        {
            if (dc != null)
            {
                LannoTo.ORDesigner.Common.Validation.Reset();

                LannoTo.ORDesigner.Common.Validation.ValidateElementAndChildren(dc, LannoTo.ORDesigner.Common.ValidationMode.ValidateConsistency);

                LannoTo.ORDesigner.Common.ErrorListHelper.Clear(dc);
                LannoTo.ORDesigner.Common.Validation.PopulateErrorList();
            }
        }

        /// <summary>
        /// Reads the non-public Commands list through reflection and returns true only when each
        /// command's EventArgs refers to a PresentationElement. A missing member, an empty list, or
        /// any exception returns false, and the caller then validates.
        /// </summary>
        private static bool TransactionOnlyAffectsPresentationElements(Transaction t)
        {
            try
            {
                BindingFlags bindingAttr = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;
                PropertyInfo property = typeof(Transaction).GetProperty("Commands", bindingAttr);
                if (property == null)
                {
                    return false;
                }
                IList list = property.GetValue(t, null) as IList;
                if ((list == null) || (list.Count == 0))
                {
                    return false;
                }
                bindingAttr = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;
                // The EventArgs property is taken from the first command's type and reused for all
                // commands; if a later command has another type, GetValue throws and the catch
                // returns false.
                PropertyInfo eventArgsProperty = list[0].GetType().GetProperty("EventArgs", bindingAttr);
                if (eventArgsProperty == null)
                {
                    return false;
                }
                foreach (object command in list)
                {
                    ElementEventArgs args = eventArgsProperty.GetValue(command, null) as ElementEventArgs;
                    if (((args == null) || (args.ModelElement == null)) || !(args.ModelElement is PresentationElement))
                    {
                        return false;
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The connector reordering runs first, so it becomes part of the transaction being
        /// committed. After it, the Arranger and the data context's paste helper are notified of
        /// the commit.
        /// </summary>
        public override void OnTransactionCommitting(TransactionCommitEventArgs e)
        {
            base.OnTransactionCommitting(e);

            PlaceHorseBeforeCart();

            this.Arranger.TransactionCommit(this);
            this.ModelElement.PasteHelper.TransactionCommit();
        }

        /// <summary>
        /// Moves each inheritance connector that comes after the first similar association
        /// connector to that association's index, so the inheritance comes first. For example, with
        /// a similar association at 2 and an inheritance at 5, Move(5, 2) puts the inheritance at 2
        /// and shifts the association to 3. The commit happens only when something moved.
        /// </summary>
        private void PlaceHorseBeforeCart()
        {
            using (Transaction t = Store.TransactionManager.BeginTransaction())
            {
                for (int i = 0; i < this.NestedChildShapes.Count; i++)
                {
                    InheritanceConnector connector = this.NestedChildShapes[i] as InheritanceConnector;
                    if (connector != null)
                    {
                        // 代表继承关系的线在前面
                        Inheritance link = connector.ModelElement;
                        // Found again for each connector because earlier moves shift the indices.
                        // A result of -1 means there is no similar association.
                        int pos = FindFirstAssociation(link);
                        if (pos != -1 && i > pos)
                        {
                            this.NestedChildShapes.Move(i, pos);
                        }
                    }
                }

                if (t.HasPendingChanges)
                {
                    t.Commit();
                }
            }
        }

        /// <summary>
        /// 找到第一个代表了关联关系的线在类图中的位置
        /// </summary>
        private int FindFirstAssociation(Inheritance inheritance)
        {
            // Similarity is decided by DiagramUtils.IsSimilarLink. The result is -1 when no
            // association connector matches.
            return this.NestedChildShapes.FindIndex(delegate(ShapeElement o)
            {
                return o is AssociationConnector && DiagramUtils.IsSimilarLink(inheritance, o.ModelElement as Association);
            });
        }

        /// <summary>
        /// Called after loading; the layout runs at most once for each time the flag is set.
        /// </summary>
        internal void AfterLoadLayout()
        {
            if (this._AutoLayoutAfterLoad)
            {
                this.AutoLayoutDiagram();
                this._AutoLayoutAfterLoad = false;
            }
        }

        public void ZoomToFit()
        {
            this.SelectionManager.MainDiagramClientView.ZoomToFit();
        }

        /// <summary>
        /// Converts the percentage to a factor, so 150 becomes 1.5, and applies it around the given
        /// point.
        /// </summary>
        public void SetZoomLevel(int zoomLevel, PointD zoomCenterPoint)
        {
            float zoomFactor = ((float)zoomLevel) / 100;
            this.SelectionManager.MainDiagramClientView.SetZoomFactor(zoomFactor, zoomCenterPoint, true);
        }

        /// <summary>
        /// Data classes that are not entity classes never get a shape; all other elements follow
        /// the base rule.
        /// </summary>
        protected override bool ShouldAddShapeForElement(ModelElement element)
        {
            DataClass dc = element as DataClass;
            if (dc != null && !dc.IsEntityClass) // 只图形化显示实体类
            {
                return false;
            }
            return base.ShouldAddShapeForElement(element);
        }

        /// <summary>
        /// The grid is drawn after the base paint, so it appears on top of the diagram background.
        /// </summary>
        public override void OnPaintShape(DiagramPaintEventArgs e)
        {
            base.OnPaintShape(e);
            DrawGrid(e);
        }

        /// <summary>
        /// Does nothing when the global option is off or this diagram disables it. Spacing is the
        /// larger of GridSize and eight device pixels in world units, so lines stay apart when
        /// zoomed out: with GridSize 0.1 and eight pixels equal to 0.2, the spacing is 0.2. The pen
        /// is one device pixel wide, and the lines run from one spacing up to the clip bounds.
        /// </summary>
        internal void DrawGrid(DiagramPaintEventArgs e)
        {
            if (!ShowGrid || DisableShowGrid) return;

            Graphics g = e.Graphics;

            SizeD penSize = e.DeviceToWorld(new Size(1, 1));
            SizeD deviceSize = e.DeviceToWorld(new Size(8, 8));

            double x = Math.Max(this.GridSize, deviceSize.Width);
            double y = Math.Max(this.GridSize, deviceSize.Height);

            Graphics g1 = e.Graphics;
            using (Pen p = new Pen(GridColor, (float)penSize.Width))
            {
                for (double i = y; i <= g.ClipBounds.Bottom; i += y)
                {
                    g1.DrawLine(p, 0, (float)i, 50, (float)i);
                }

                for (double j = x; j <= g.ClipBounds.Right; j += x)
                {
                    g1.DrawLine(p, (float)j, 0, (float)j, 50);
                }
                p.Dispose();
            }
        }

        internal static bool ShowGrid
        {
            get { return DesignerOptions.ShowGrid; }
        }

        /// <summary>
        /// Reads and writes the static designer options, so setting the grid size on one diagram
        /// changes it for every diagram.
        /// </summary>
        public override double GridSize
        {
            get
            {
                return DesignerOptions.GridSize;
            }
            set
            {
                DesignerOptions.GridSize = value;
            }
        }

        internal static Color GridColor
        {
            get { return DesignerOptions.GridColor; }
        }

        /// <summary>
        /// Per-diagram switch that hides the grid even when the global option turns it on.
        /// </summary>
        internal bool DisableShowGrid { get; set; }

        #region View Dialog Support

        public ORDesignerDiagram Next { get; set; }

        public ORDesignerDiagram Previous { get; set; }

        public object ViewDiagrams { get; set; }

        #endregion

        #region For CompartmentItem Event

        private bool subscribedCompartmentItemsEvents;

        /// <summary>
        /// The flag stops a second subscription, and nothing is subscribed without a Store. Only
        /// the added, deleted and property-changed events are hooked up here.
        /// </summary>
        public void SubscribeCompartmentItemsEvents()
        {
            if (!subscribedCompartmentItemsEvents && Store != null)
            {
                subscribedCompartmentItemsEvents = true;
                Store.EventManagerDirectory.ElementAdded.Add(new EventHandler<ElementAddedEventArgs>(CompartmentItemAdded));
                Store.EventManagerDirectory.ElementDeleted.Add(new EventHandler<ElementDeletedEventArgs>(CompartmentItemDeleted));
                Store.EventManagerDirectory.ElementPropertyChanged.Add(new EventHandler<ElementPropertyChangedEventArgs>(CompartmentItemPropertyChanged));
            }
        }

        /// <summary>
        /// Delegates compare equal by target and method, so the newly created delegates here remove
        /// the handlers added earlier.
        /// </summary>
        public void UnsubscribeCompartmentItemsEvents()
        {
            if (subscribedCompartmentItemsEvents)
            {
                Store.EventManagerDirectory.ElementAdded.Remove(new EventHandler<ElementAddedEventArgs>(CompartmentItemAdded));
                Store.EventManagerDirectory.ElementDeleted.Remove(new EventHandler<ElementDeletedEventArgs>(CompartmentItemDeleted));
                Store.EventManagerDirectory.ElementPropertyChanged.Remove(new EventHandler<ElementPropertyChangedEventArgs>(CompartmentItemPropertyChanged));
                Store.EventManagerDirectory.RolePlayerChanged.Remove(new EventHandler<RolePlayerChangedEventArgs>(CompartmentItemRolePlayerChanged));
                Store.EventManagerDirectory.RolePlayerOrderChanged.Remove(new EventHandler<RolePlayerOrderChangedEventArgs>(CompartmentItemRolePlayerOrderChanged));
                subscribedCompartmentItemsEvents = false;
            }
        }

        /// <summary>
        /// Elements already deleted are ignored. A new association refreshes both end shapes:
        /// during undo or redo without a size update and without a transaction, otherwise inside a
        /// new transaction with a size update. A new forward property refreshes only the parent
        /// class's association compartment, with updates disabled.
        /// </summary>
        private void CompartmentItemAdded(object sender, ElementAddedEventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }
            if (e.ModelElement.IsDeleted)
            {
                return;
            }
            if (e.ModelElement is Association)
            {
                Association association = (Association)e.ModelElement;
                if (association.Store.InRedo || association.Store.InUndo)
                {
                    RefreshClassShape(association, false);
                }
                else
                {
                    using (Transaction trans = association.Store.TransactionManager.BeginTransaction())
                    {
                        RefreshClassShape(association, true);
                        trans.Commit();
                    }
                }
            }
            else if (e.ModelElement is AssociationHasForwardProperty)
            {
                AssociationHasForwardProperty rel = (AssociationHasForwardProperty)e.ModelElement;
                ClassShape classShape = Diagram.FindShape(rel.Association.Parent) as ClassShape;
                if (classShape != null)
                {
                    CompartmentMapping[] maps = classShape.GetCompartmentMappings();
                    // The association list is expected to be the second compartment mapping, and
                    // the cast assumes its type. DisableUpdate is set around
                    // InitializeCompartmentShape and always reset afterwards.
                    if (maps.Length > 1 && maps[1].CompartmentId == "DataClassHasAssociation")
                    {
                        classShape.Invalidate();
                        ((MyElementListCompartmentMapping)maps[1]).DisableUpdate = true;
                        maps[1].InitializeCompartmentShape(classShape);
                        ((MyElementListCompartmentMapping)maps[1]).DisableUpdate = false;
                    }
                }
            }
        }

        /// <summary>
        /// Collects the shapes of both association ends that are on this diagram. A
        /// self-association finds the same shape twice and refreshes it twice. With updateSize
        /// true, DisableUpdate stays false during initialization.
        /// </summary>
        private void RefreshClassShape(Association association, bool updateSize)
        {
            ORDesignerDiagram here = this;
            ClassShape parentShape = here.FindShape(association.Parent) as ClassShape;
            ClassShape childShape = here.FindShape(association.Child) as ClassShape;
            List<ClassShape> shapes = new List<ClassShape>(2);
            if (parentShape != null)
                shapes.Add(parentShape);
            if (childShape != null)
                shapes.Add(childShape);
            foreach (ClassShape shape in shapes)
            {
                CompartmentMapping[] maps = shape.GetCompartmentMappings();
                if (maps.Length > 1 && maps[1].CompartmentId == "DataClassHasAssociation")
                {
                    shape.Invalidate();
                    ((MyElementListCompartmentMapping)maps[1]).DisableUpdate = !updateSize;
                    maps[1].InitializeCompartmentShape(shape);
                    ((MyElementListCompartmentMapping)maps[1]).DisableUpdate = false;
                }
            }
        }

        /// <summary>
        /// A removed property link updates the property compartments of the class found from its
        /// last link. A removed association refreshes both ends without a size update, and a
        /// removed forward property refreshes its parent's association compartment as on add.
        /// </summary>
        private void CompartmentItemDeleted(object sender, ElementDeletedEventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }
            bool isLoading = false;
            if (e.ModelElement is DataClassHasProperties)
            {
                ICollection target = CompartmentItemAddRule.GetDataClassForClassShapeDataClassHasPropertiesFromLastLink((DataClassHasProperties)e.ModelElement);
                CompartmentItemAddRule.UpdateCompartments(target, typeof(ClassShape), "DataClassHasProperties", isLoading);
            }
            if (e.ModelElement is Association)
            {
                RefreshClassShape((Association)e.ModelElement, false);
            }
            else if (e.ModelElement is AssociationHasForwardProperty)
            {
                AssociationHasForwardProperty rel = (AssociationHasForwardProperty)e.ModelElement;
                ClassShape classShape = Diagram.FindShape(rel.Association.Parent) as ClassShape;
                if (classShape != null)
                {
                    CompartmentMapping[] maps = classShape.GetCompartmentMappings();
                    if (maps.Length > 1 && maps[1].CompartmentId == "DataClassHasAssociation")
                    {
                        classShape.Invalidate();
                        ((MyElementListCompartmentMapping)maps[1]).DisableUpdate = true;
                        maps[1].InitializeCompartmentShape(classShape);
                        ((MyElementListCompartmentMapping)maps[1]).DisableUpdate = false;
                    }
                }
            }
        }

        /// <summary>
        /// Reacts only to Name changes on a MemberProperty, and passes isLoading as true, unlike
        /// the delete path, which passes false.
        /// </summary>
        private void CompartmentItemPropertyChanged(object sender, ElementPropertyChangedEventArgs e)
        {
            bool isLoading = true;
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }
            if ((e.ModelElement is MemberProperty) && (e.DomainProperty.Id == NamedElement.NameDomainPropertyId))
            {
                IEnumerable target = CompartmentItemAddRule.GetDataClassForClassShapeDataClassHasProperties((MemberProperty)e.ModelElement);
                CompartmentItemAddRule.UpdateCompartments(target, typeof(ClassShape), "DataClassHasProperties", isLoading);
            }
        }

        /// <summary>
        /// Hands the change to the shared rule class with its flag set to true; the next handler
        /// does the same for order changes.
        /// </summary>
        private void CompartmentItemRolePlayerChanged(object sender, RolePlayerChangedEventArgs e)
        {
            CompartmentItemRolePlayerChangeRule.RolePlayerChanged(e, true);
        }

        private void CompartmentItemRolePlayerOrderChanged(object sender, RolePlayerOrderChangedEventArgs e)
        {
            CompartmentItemRolePlayerPositionChangeRule.RolePlayerPositionChanged(e, true);
        }

        /// <summary>
        /// Handlers are removed before base disposal, so the store stops calling into this diagram
        /// once it is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            UnsubscribeCompartmentItemsEvents();
            base.Dispose(disposing);
        }
        #endregion
    }
}
