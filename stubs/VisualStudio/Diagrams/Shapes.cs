// Stand-in for the DSL Tools shapes (Microsoft.VisualStudio.Modeling.Diagrams PresentationElement, ShapeElement,
// NodeShape, Diagram, compartments, link shapes, diagram items and selection). Shapes are store elements linked to
// the model elements they present (PresentationViewsSubject) and nested in their parent shapes
// (ParentShapeContainsNestedChildShapes); they keep real bounds and are hit tested by them (list compartments by row).
// Styles, painting and mouse/key handling are inert.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using Microsoft.VisualStudio.Modeling.Diagrams.GraphObject;

namespace Microsoft.VisualStudio.Modeling.Diagrams
{
    public delegate IList ElementListGetter(ModelElement element);
    public delegate string DisplayStringGetter(ModelElement element);
    public delegate Image DisplayImageGetter(ModelElement element);
    public delegate ModelElement PropertyElementGetter(ModelElement element);

    public interface IShapeIterator
    {
        void OnShape(ShapeElement shape);
    }

    [DomainObjectId("9321e0d2-d2d5-4dd5-b2f9-a1f83b9fee01")]
    [System.ComponentModel.TypeDescriptionProvider(typeof(Microsoft.VisualStudio.Modeling.Design.PresentationElementTypeDescriptionProvider))]
    public abstract class PresentationElement : ModelElement
    {
        protected PresentationElement(Partition partition, PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }

        /// <summary>The model element this element presents.</summary>
        public ModelElement ModelElement
        {
            get { return DomainRoleInfo.GetLinkedElement(this, PresentationViewsSubject.PresentationDomainRoleId); }
            set { DomainRoleInfo.SetLinkedElement(this, PresentationViewsSubject.PresentationDomainRoleId, value); }
        }
    }

    [DomainObjectId("9321e0d2-d2d5-4dd5-b2f9-a1f83b9fee02")]
    public abstract class ShapeElement : PresentationElement
    {
        private RectangleD absoluteBounds;
        private bool isExpanded = true;
        private IList<ShapeField> shapeFields;
        private IList<Decorator> decorators;

        protected ShapeElement(Partition partition, PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }

        public ShapeElement ParentShape
        {
            get { return DomainRoleInfo.GetLinkedElement(this, ParentShapeContainsNestedChildShapes.NestedChildShapesDomainRoleId) as ShapeElement; }
        }

        public LinkedElementCollection<ShapeElement> NestedChildShapes
        {
            get { return new LinkedElementCollection<ShapeElement>(this, ParentShapeContainsNestedChildShapes.ParentShapeDomainRoleId); }
        }

        public Diagram Diagram
        {
            get
            {
                ShapeElement shape = this;
                while (shape != null && !(shape is Diagram))
                {
                    shape = shape.ParentShape;
                }
                return (Diagram)shape;
            }
        }

        /// <summary>Bounds in diagram coordinates.</summary>
        public RectangleD AbsoluteBoundingBox
        {
            get { return absoluteBounds; }
            set
            {
                PointD offset = new PointD(value.X - absoluteBounds.X, value.Y - absoluteBounds.Y);
                absoluteBounds = value;
                if (offset.X != 0 || offset.Y != 0)
                {
                    foreach (ShapeElement child in NestedChildShapes)
                    {
                        RectangleD r = child.AbsoluteBoundingBox;
                        r.Offset(offset);
                        child.AbsoluteBoundingBox = r;
                    }
                }
            }
        }

        /// <summary>Bounds relative to the parent shape.</summary>
        public RectangleD BoundingBox
        {
            get { return new RectangleD(Location, Size); }
            set
            {
                Location = value.Location;
                Size = value.Size;
            }
        }

        public PointD Location
        {
            get
            {
                ShapeElement parent = ParentShape;
                PointD origin = parent == null ? PointD.Empty : parent.AbsoluteBoundingBox.Location;
                return new PointD(absoluteBounds.X - origin.X, absoluteBounds.Y - origin.Y);
            }
            set
            {
                ShapeElement parent = ParentShape;
                PointD origin = parent == null ? PointD.Empty : parent.AbsoluteBoundingBox.Location;
                AbsoluteBoundingBox = new RectangleD(new PointD(origin.X + value.X, origin.Y + value.Y), Size);
            }
        }

        /// <summary>A compartment whose height changes has the compartments of its shape stacked again.</summary>
        public SizeD Size
        {
            get { return absoluteBounds.Size; }
            set
            {
                bool heightChanged = absoluteBounds.Height != value.Height;
                absoluteBounds.Size = value;
                CompartmentShape parent = heightChanged && this is Compartment ? ParentShape as CompartmentShape : null;
                if (parent != null)
                {
                    parent.AnchorAllCompartments();
                }
            }
        }

        public virtual bool IsExpanded
        {
            get { return isExpanded; }
            set { isExpanded = value; }
        }

        public virtual bool HasBackgroundGradient { get { return false; } }
        public virtual LinearGradientMode BackgroundGradientMode { get { return LinearGradientMode.Horizontal; } }
        public virtual ShapeGeometry ShapeGeometry { get { return ShapeGeometries.RoundedRectangle; } }
        public virtual bool ShouldAutoPlaceChildShapes { get { return false; } }

        protected virtual StyleSet ClassStyleSet { get { return CreateClassStyleSet(); } }
        public StyleSet StyleSet { get { return ClassStyleSet; } }

        protected StyleSet CreateClassStyleSet()
        {
            StyleSet styleSet = new StyleSet();
            InitializeResources(styleSet);
            return styleSet;
        }

        protected virtual void InitializeResources(StyleSet classStyleSet) { }
        protected virtual void InitializeInstanceResources() { }

        public virtual IList<ShapeField> ShapeFields
        {
            get { return shapeFields ?? (shapeFields = CreateShapeFields()); }
        }

        protected IList<ShapeField> CreateShapeFields()
        {
            List<ShapeField> fields = new List<ShapeField>();
            InitializeShapeFields(fields);
            return fields;
        }

        protected virtual void InitializeShapeFields(IList<ShapeField> shapeFields) { }

        public virtual IList<Decorator> Decorators
        {
            get { return decorators ?? (decorators = CreateDecorators()); }
        }

        protected IList<Decorator> CreateDecorators()
        {
            List<Decorator> list = new List<Decorator>();
            InitializeDecorators(ShapeFields, list);
            return list;
        }

        protected virtual void InitializeDecorators(IList<ShapeField> shapeFields, IList<Decorator> decorators) { }

        public static Decorator FindDecorator(IList<Decorator> decorators, string name)
        {
            return decorators == null ? null : decorators.FirstOrDefault(d => d.Field.Name == name);
        }

        /// <summary>Called once the shape is placed under its parent and linked to its subject.</summary>
        public virtual void OnInitialize()
        {
            InitializeInstanceResources();
        }

        protected virtual bool ShouldAddShapeForElement(ModelElement element)
        {
            return true;
        }

        protected virtual ShapeElement CreateChildShape(ModelElement element)
        {
            return null;
        }

        protected virtual void OnChildConfiguring(ShapeElement child, bool createdDuringViewFixup) { }

        /// <summary>Gives childElement its shape under this shape (once): created, linked to the element, nested and placed.</summary>
        public ShapeElement FixUpChildShapes(ModelElement childElement)
        {
            foreach (ShapeElement existing in NestedChildShapes)
            {
                if (existing.ModelElement == childElement)
                {
                    return existing;
                }
            }
            if (!ShouldAddShapeForElement(childElement))
            {
                return null;
            }
            ShapeElement child = CreateChildShape(childElement);
            if (child == null)
            {
                return null;
            }
            child.ModelElement = childElement;
            PointD location = FreeLocation();
            NestedChildShapes.Add(child);
            if (ShouldAutoPlaceChildShapes && child is NodeShape)
            {
                child.Location = location;
            }
            OnChildConfiguring(child, true);
            child.OnInitialize();
            return child;
        }

        /// <summary>Right of the last node shape, wrapping to a new row past 10 inches.</summary>
        private PointD FreeLocation()
        {
            const double margin = 0.5;
            double x = margin;
            double y = margin;
            foreach (NodeShape node in NestedChildShapes.OfType<NodeShape>())
            {
                RectangleD r = node.BoundingBox;
                x = Math.Max(x, r.Right + margin);
                if (x > 10)
                {
                    x = margin;
                    y += r.Height + margin;
                }
            }
            return new PointD(x, y);
        }

        /// <summary>
        /// This stub ignores includeChildren and only checks whether the rectangle meets this
        /// shape's own absolute bounds.
        /// </summary>
        public bool HitTest(RectangleD rectangle, bool includeChildren)
        {
            return AbsoluteBoundingBox.IntersectsWith(rectangle);
        }

        /// <summary>
        /// Finds the innermost shape at the point (in diagram coordinates): a node shape (the last painted on top),
        /// else a connector passing within 4 pixels of the point, else this shape.
        /// </summary>
        public virtual void DoHitTest(PointD point, DiagramHitTestInfo hitTestInfo)
        {
            foreach (ShapeElement child in NestedChildShapes.Where(c => !(c is LinkShape)).Reverse())
            {
                if (child.AbsoluteBoundingBox.Contains(point))
                {
                    child.DoHitTest(point, hitTestInfo);
                    return;
                }
            }
            double tolerance = hitTestInfo.View == null ? 0.05 : hitTestInfo.View.DeviceToWorld(new Size(4, 4)).Width;
            foreach (BinaryLinkShape link in NestedChildShapes.OfType<BinaryLinkShape>())
            {
                if (link.FromShape != null && link.ToShape != null && Distance(point, link.FromShape.AbsoluteBoundingBox.Center, link.ToShape.AbsoluteBoundingBox.Center) <= tolerance)
                {
                    hitTestInfo.HitDiagramItem = new DiagramItem(link);
                    return;
                }
            }
            hitTestInfo.HitDiagramItem = new DiagramItem(this);
        }

        /// <summary>The distance from the point to the segment a-b.</summary>
        private static double Distance(PointD point, PointD a, PointD b)
        {
            double dx = b.X - a.X;
            double dy = b.Y - a.Y;
            double length = dx * dx + dy * dy;
            double t = length == 0 ? 0 : Math.Max(0, Math.Min(1, ((point.X - a.X) * dx + (point.Y - a.Y) * dy) / length));
            double x = a.X + t * dx - point.X;
            double y = a.Y + t * dy - point.Y;
            return Math.Sqrt(x * x + y * y);
        }

        /// <summary>
        /// visibleOnly is ignored here, so the first nested child is returned even when it is
        /// hidden; in DSL Tools a true visibleOnly makes the search skip shapes that are not
        /// visible.
        /// </summary>
        public DiagramItem FindFirstChild(bool visibleOnly)
        {
            ShapeElement first = NestedChildShapes.FirstOrDefault();
            return first == null ? null : new DiagramItem(first);
        }

        public DiagramItem FindLastChild(bool visibleOnly)
        {
            ShapeElement last = NestedChildShapes.LastOrDefault();
            return last == null ? null : new DiagramItem(last);
        }

        public void NavigateTo(DiagramItem item, SelectedShapesCollection selection)
        {
            if (item != null && selection != null)
            {
                selection.Set(item);
            }
        }

        public virtual void OnOrphaned(SerializationResult serializationResult)
        {
            Delete();
        }

        /// <summary>
        /// Does nothing in this stub; in DSL Tools, Invalidate marks the shape's area in the client
        /// views so that it is repainted.
        /// </summary>
        public void Invalidate() { }
        public virtual void OnPaintShape(DiagramPaintEventArgs e) { }
        public virtual void OnDoubleClick(DiagramPointEventArgs e) { }
        public virtual void OnMouseDown(DiagramMouseEventArgs e) { }
        public virtual void OnMouseUp(DiagramMouseEventArgs e) { }
        public virtual void OnMouseMove(DiagramMouseEventArgs e) { }
        public virtual void OnMouseEnter(DiagramPointEventArgs e) { }
        public virtual void OnMouseLeave(DiagramPointEventArgs e) { }
        public virtual void OnViewMouseEnter(DiagramPointEventArgs pointArgs) { }
        public virtual void OnKeyDown(DiagramKeyEventArgs e) { }
        public virtual void OnKeyPress(DiagramKeyPressEventArgs e) { }
        public virtual void OnDragOver(DiagramDragEventArgs e) { }
        public virtual void OnDragDrop(DiagramDragEventArgs e) { }
    }

    [DomainObjectId("9321e0d2-d2d5-4dd5-b2f9-a1f83b9fee03")]
    public abstract class NodeShape : ShapeElement
    {
        protected NodeShape(Partition partition, PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }

        public virtual SizeD DefaultSize { get { return new SizeD(1, 1); } }
        public VGNodeFixedStates LayoutObjectFixedFlags { get; set; }

        /// <summary>
        /// Empty in this stub, so connectors attached to the node are not routed again; in DSL
        /// Tools, Reroute recomputes the routes of the links connected to the shape.
        /// </summary>
        public void Reroute() { }
    }

    [DomainObjectId("9321e0d2-d2d5-4dd5-b2f9-a1f83b9fee04")]
    public abstract class SwimlaneShape : NodeShape
    {
        protected SwimlaneShape(Partition partition, PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }

        public bool ForwardDragDropToParent { get { return true; } }
    }

    [DomainObjectId("9321e0d2-d2d5-4dd5-b2f9-a1f83b9fee05")]
    public abstract class LinkShape : ShapeElement
    {
        protected LinkShape(Partition partition, PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }
    }

    /// <summary>A connector between two node shapes.</summary>
    [DomainObjectId("9321e0d2-d2d5-4dd5-b2f9-a1f83b9fee06")]
    public abstract class BinaryLinkShape : LinkShape
    {
        protected BinaryLinkShape(Partition partition, PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }

        public NodeShape FromShape { get; set; }
        public NodeShape ToShape { get; set; }

        /// <summary>The Ids of the end shapes read from a file, joined after loading.</summary>
        internal Guid[] PendingNodeIds { get; set; }

        /// <summary>Joins the two shapes; the connector's bounds span their centres.</summary>
        public void Connect(NodeShape fromShape, NodeShape toShape)
        {
            FromShape = fromShape;
            ToShape = toShape;
            if (fromShape != null && toShape != null)
            {
                PointD a = fromShape.AbsoluteBoundingBox.Center;
                PointD b = toShape.AbsoluteBoundingBox.Center;
                AbsoluteBoundingBox = new RectangleD(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Abs(a.X - b.X), Math.Abs(a.Y - b.Y));
            }
        }

        /// <summary>
        /// The decorators and the refresh flag are ignored here, so a link's end decorators never
        /// change; in DSL Tools this call sets the decorators drawn at the from and to ends of the
        /// connector and can repaint it.
        /// </summary>
        public void SetDecorators(LinkDecorator fromDecorator, LinkDecorator toDecorator, bool refresh) { }
    }

    /// <summary>The diagram: the root shape, presenting the model's root element, shown in client views.</summary>
    [DomainObjectId("9321e0d2-d2d5-4dd5-b2f9-a1f83b9fee07")]
    public abstract class Diagram : NodeShape, IDisposable
    {
        private readonly List<DiagramClientView> clientViews = new List<DiagramClientView>();
        private static readonly System.ComponentModel.ToolboxItemFilterAttribute[] NoFilters = new System.ComponentModel.ToolboxItemFilterAttribute[0];

        protected Diagram(Partition partition, PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
            AbsoluteBoundingBox = new RectangleD(0, 0, 11, 8.5);
            Store.EventManagerDirectory.ElementDeleted.Add(OnElementDeleted);
            Store.TransactionManager.TransactionCommitting += OnCommitting;
        }

        public event EventHandler<ElementDeletedEventArgs> DiagramRemoved;

        public string Name { get; set; }
        public virtual double GridSize { get; set; }
        public virtual string WatermarkText { get { return string.Empty; } }
        public virtual ICollection TargetToolboxItemFilterAttributes { get { return NoFilters; } }
        public IList ClientViews { get { return clientViews; } }
        public DiagramView ActiveDiagramView { get; private set; }
        public ShapeElement NavigationRoot { get { return this; } }

        public DesignSurfaceElementOperations ElementOperations
        {
            get { return new DesignSurfaceElementOperations(Store, this); }
        }

        public object GetService(Type serviceType)
        {
            return ((IServiceProvider)Store).GetService(serviceType);
        }

        /// <summary>Shows the diagram in the view.</summary>
        public void Associate(DiagramView view)
        {
            view.DiagramClientView.Diagram = this;
            if (!clientViews.Contains(view.DiagramClientView))
            {
                clientViews.Add(view.DiagramClientView);
            }
            ActiveDiagramView = view;
        }

        public void Disassociate(DiagramView view)
        {
            if (view == null)
            {
                return;
            }
            clientViews.Remove(view.DiagramClientView);
            if (view.DiagramClientView.Diagram == this)
            {
                view.DiagramClientView.Diagram = null;
            }
            if (ActiveDiagramView == view)
            {
                ActiveDiagramView = null;
            }
        }

        /// <summary>Gives newChild its shape under every shape of existingParent.</summary>
        public static void FixUpDiagram(ModelElement existingParent, ModelElement newChild)
        {
            foreach (PresentationElement pel in PresentationViewsSubject.GetPresentation(existingParent).ToList())
            {
                ShapeElement shape = pel as ShapeElement;
                if (shape != null)
                {
                    shape.FixUpChildShapes(newChild);
                }
            }
        }

        /// <summary>The first shape of this diagram presenting the element.</summary>
        public ShapeElement FindShape(ModelElement element)
        {
            if (element == null)
            {
                return null;
            }
            foreach (PresentationElement pel in PresentationViewsSubject.GetPresentation(element))
            {
                ShapeElement shape = pel as ShapeElement;
                if (shape != null && shape.Diagram == this)
                {
                    return shape;
                }
            }
            return null;
        }

        /// <summary>A shape (other than a compartment) whose model element is gone.</summary>
        public bool IsOrphaned(ShapeElement shape)
        {
            return shape != this && !(shape is Compartment) && shape.ModelElement == null;
        }

        public void IterateShapes(IShapeIterator iterator)
        {
            Iterate(this, iterator);
        }

        private static void Iterate(ShapeElement parent, IShapeIterator iterator)
        {
            foreach (ShapeElement child in parent.NestedChildShapes.ToList())
            {
                iterator.OnShape(child);
                Iterate(child, iterator);
            }
        }

        /// <summary>
        /// After loading: shapes read from the file are initialized, connectors are joined to their ends, and the
        /// elements embedded in the diagram's subject (then the links between them) that have no shape get one.
        /// </summary>
        public void PostDeserialization(bool succeeded)
        {
            if (!succeeded || ModelElement == null)
            {
                return;
            }
            using (Transaction t = Store.TransactionManager.BeginTransaction("PostDeserialization"))
            {
                foreach (ShapeElement shape in NestedChildShapes.ToList())
                {
                    shape.OnInitialize();
                    BinaryLinkShape link = shape as BinaryLinkShape;
                    if (link != null && link.PendingNodeIds != null)
                    {
                        link.Connect(Store.ElementDirectory.FindElement(link.PendingNodeIds[0]) as NodeShape, Store.ElementDirectory.FindElement(link.PendingNodeIds[1]) as NodeShape);
                        link.PendingNodeIds = null;
                    }
                    if (link != null && (link.FromShape == null || link.ToShape == null))
                    {
                        OnChildConfiguring(link, false);
                    }
                }
                ModelElement subject = ModelElement;
                foreach (DomainRoleInfo role in subject.GetDomainClass().AllDomainRolesPlayed.Where(r => r.IsEmbedding))
                {
                    foreach (ElementLink link in role.GetElementLinks(subject))
                    {
                        FixUpChildShapes(role.OppositeDomainRole.GetRolePlayer(link));
                    }
                }
                foreach (ElementLink link in Store.ElementDirectory.AllElements.OfType<ElementLink>().ToList())
                {
                    if (link.LinkedElements.Count == 2 && !link.IsDeleted && FindShape(link) == null
                        && FindShape(link.LinkedElements[0]) is NodeShape && FindShape(link.LinkedElements[1]) is NodeShape)
                    {
                        FixUpChildShapes(link);
                    }
                }
                t.Commit();
            }
        }

        /// <summary>
        /// Places the node shapes in rows, left to right, below the diagram's other node shapes; links keep
        /// following their ends.
        /// </summary>
        public void AutoLayoutShapeElements(ICollection shapeElements, VGRoutingStyle routingStyle, PlacementValueStyle placementStyle, bool route)
        {
            // This stub ignores routingStyle, placementStyle and route and just fills rows from
            // the left margin, wrapping before the 11-inch width; DSL Tools hands the shapes to
            // its layout engine, which honours those arguments and routes the links when route is
            // true.
            const double margin = 0.5;
            double x = margin;
            double y = margin;
            foreach (NodeShape other in NestedChildShapes.OfType<NodeShape>().Except(shapeElements.OfType<NodeShape>()))
            {
                y = Math.Max(y, other.AbsoluteBoundingBox.Bottom + margin);
            }
            double rowHeight = 0;
            foreach (NodeShape node in shapeElements.OfType<NodeShape>())
            {
                if (x > margin && x + node.Size.Width > 11)
                {
                    x = margin;
                    y += rowHeight + margin;
                    rowHeight = 0;
                }
                node.Location = new PointD(x, y);
                x += node.Size.Width + margin;
                rowHeight = Math.Max(rowHeight, node.Size.Height);
            }
            foreach (BinaryLinkShape link in NestedChildShapes.OfType<BinaryLinkShape>())
            {
                link.Connect(link.FromShape, link.ToShape);
            }
        }

        /// <summary>
        /// Prints nothing in this stub; in DSL Tools, Print draws the diagram onto the given
        /// Graphics within the bounds, using the offset and zoom.
        /// </summary>
        public void Print(Graphics graphics, Rectangle bounds, PointD offset, float zoom) { }

        /// <summary>Called before each top-level transaction of the store commits.</summary>
        public virtual void OnTransactionCommitting(TransactionCommitEventArgs e) { }

        private void OnCommitting(object sender, TransactionCommitEventArgs e)
        {
            if (!IsDeleted)
            {
                OnTransactionCommitting(e);
            }
        }

        private void OnElementDeleted(object sender, ElementDeletedEventArgs e)
        {
            if (e.ModelElement == this)
            {
                Store.EventManagerDirectory.ElementDeleted.Remove(OnElementDeleted);
                EventHandler<ElementDeletedEventArgs> handler = DiagramRemoved;
                if (handler != null)
                {
                    handler(this, e);
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing && !Store.Disposed)
            {
                Store.EventManagerDirectory.ElementDeleted.Remove(OnElementDeleted);
                Store.TransactionManager.TransactionCommitting -= OnCommitting;
            }
        }
    }

    public abstract class CompartmentMapping
    {
        protected CompartmentMapping(string compartmentId)
        {
            CompartmentId = compartmentId;
        }

        public string CompartmentId { get; set; }

        public void InitializeCompartmentShape(CompartmentShape compartmentShape)
        {
            Compartment compartment = compartmentShape == null ? null : compartmentShape.FindCompartment(CompartmentId);
            if (compartment != null)
            {
                InitializeCompartment(compartment);
            }
        }

        protected abstract void InitializeCompartment(Compartment compartment);
    }

    public abstract class CompartmentDescription
    {
        protected CompartmentDescription(string name, string title)
        {
            Name = name;
            Title = title;
        }

        public string Name { get; private set; }
        public string Title { get; private set; }

        public abstract Compartment CreateCompartment(Partition partition);
    }

    public class ElementListCompartmentDescription : CompartmentDescription
    {
        /// <summary>
        /// Every argument but name and title is dropped here: the colours, font settings and
        /// isDefaultCollapsed have no effect, so a compartment is never collapsed at first; in DSL
        /// Tools these set up how the compartment is drawn and whether it starts collapsed.
        /// </summary>
        public ElementListCompartmentDescription(string name, string title, Color titleFillColor, bool allowCustomTitleFillColor, Color compartmentFillColor, bool allowCustomCompartmentFillColor, FontSettings titleFontSettings, FontSettings itemFontSettings, bool isDefaultCollapsed)
            : base(name, title)
        {
        }

        public override Compartment CreateCompartment(Partition partition)
        {
            return new ElementListCompartment(partition);
        }
    }

    /// <summary>A node shape made of a header and compartments, each listing items of its model element.</summary>
    [DomainObjectId("9321e0d2-d2d5-4dd5-b2f9-a1f83b9fee08")]
    public abstract class CompartmentShape : NodeShape
    {
        private const double HeaderHeight = 0.3;

        protected CompartmentShape(Partition partition, PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }

        public virtual CompartmentDescription[] GetCompartmentDescriptions()
        {
            return new CompartmentDescription[0];
        }

        protected virtual CompartmentMapping[] GetCompartmentMappings(Type melType)
        {
            return new CompartmentMapping[0];
        }

        public CompartmentMapping[] GetCompartmentMappings()
        {
            ModelElement subject = ModelElement;
            return subject == null ? new CompartmentMapping[0] : GetCompartmentMappings(subject.GetType());
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            EnsureCompartments();
        }

        /// <summary>Creates the described compartments that are missing, then fills them from the mappings.</summary>
        public virtual void EnsureCompartments()
        {
            foreach (CompartmentDescription description in GetCompartmentDescriptions())
            {
                if (FindCompartment(description.Name) == null)
                {
                    Compartment compartment = description.CreateCompartment(Partition);
                    NestedChildShapes.Add(compartment);
                    compartment.InitializeFromDescription(description);
                }
            }
            InitializeFromMappings();
            AnchorAllCompartments();
        }

        public void InitializeFromMappings()
        {
            foreach (CompartmentMapping mapping in GetCompartmentMappings())
            {
                mapping.InitializeCompartmentShape(this);
            }
        }

        /// <summary>Stacks the compartments under the header, across the shape's width.</summary>
        public void AnchorAllCompartments()
        {
            double y = HeaderHeight;
            foreach (Compartment compartment in NestedChildShapes.OfType<Compartment>())
            {
                compartment.Location = new PointD(0, y);
                compartment.Size = new SizeD(Size.Width, compartment.Size.Height);
                y += compartment.Size.Height;
            }
            if (IsExpanded)
            {
                Size = new SizeD(Size.Width, Math.Max(y, DefaultSize.Height));
            }
        }

        public Compartment FindCompartment(string name)
        {
            return NestedChildShapes.OfType<Compartment>().FirstOrDefault(c => c.Name == name);
        }
    }

    [DomainObjectId("9321e0d2-d2d5-4dd5-b2f9-a1f83b9fee09")]
    public abstract class Compartment : NodeShape
    {
        protected Compartment(Partition partition, PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }

        public string Name { get; set; }
        public string Title { get; set; }
        public bool IsVisible { get; private set; }

        public virtual void InitializeFromDescription(CompartmentDescription description)
        {
            Name = description.Name;
            Title = description.Title;
            IsVisible = true;
        }

        public void Show()
        {
            IsVisible = true;
        }
    }

    [DomainObjectId("9321e0d2-d2d5-4dd5-b2f9-a1f83b9fee0a")]
    public abstract class ListCompartment : Compartment, IListFieldContainer
    {
        private sealed class PlainField : ShapeField
        {
            public PlainField(string name)
                : base(name)
            {
            }
        }

        private readonly ListFieldSnakingInfo snakingInfo = new ListFieldSnakingInfo();

        protected ListCompartment(Partition partition, PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }

        public ListField ListField { get { return ShapeFields.OfType<ListField>().FirstOrDefault(); } }
        public string HeaderDisplayText { get { return Title; } }
        public RectangleD HeaderBounds { get { return new RectangleD(0, 0, Size.Width, 0.2); } }
        public ListFieldSnakingInfo SnakingInfo { get { return snakingInfo; } }

        protected ShapeField HeaderBackgroundField { get { return ShapeFields[0]; } }

        /// <summary>Header background, header text, expand button, list background, then the list.</summary>
        protected override void InitializeShapeFields(IList<ShapeField> shapeFields)
        {
            shapeFields.Add(new PlainField("HeaderBackground"));
            shapeFields.Add(new TextField("HeaderText"));
            shapeFields.Add(new ChevronButtonField("ExpandCollapse"));
            shapeFields.Add(new PlainField("ListBackground"));
            shapeFields.Add(new ListField("ListField"));
        }

        public virtual int GetItemCount(ListField listField) { return 0; }
        public virtual void GetItemDrawInfo(ListField listField, int row, ItemDrawInfo itemDrawInfo) { }

        /// <summary>A point on a row of the list (below the header) hits that row of the list field.</summary>
        public override void DoHitTest(PointD point, DiagramHitTestInfo hitTestInfo)
        {
            double y = point.Y - AbsoluteBoundingBox.Y - HeaderBounds.Height;
            double itemHeight = ListField == null ? 0 : ListField.GetItemHeight(this);
            int row = itemHeight > 0 && y >= 0 ? (int)Math.Floor(y / itemHeight) : -1;
            hitTestInfo.HitDiagramItem = row >= 0 && row < GetItemCount(ListField) ? new DiagramItem(this, ListField, new ListItemSubField(row)) : new DiagramItem(this);
        }
    }

    /// <summary>A compartment listing the elements its mapping gets from the shape's model element.</summary>
    [DomainObjectId("9321e0d2-d2d5-4dd5-b2f9-a1f83b9fee0b")]
    public class ElementListCompartment : ListCompartment
    {
        public ElementListCompartment(Store store, params PropertyAssignment[] propertyAssignments)
            : this(store.DefaultPartition, propertyAssignments)
        {
        }

        public ElementListCompartment(Partition partition, params PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }

        public event DiagramKeyEventHandler KeyUp;

        public IList Items { get; private set; }
        public Guid DisplayPropertyId { get; set; }
        public DisplayStringGetter ItemDisplayNameGetter { get; set; }
        public DisplayImageGetter ItemDisplayImageGetter { get; set; }
        public PropertyElementGetter PropertyElementGetter { get; set; }
        public DomainClassInfo DefaultCreationDomainClass { get; set; }

        public override int GetItemCount(ListField listField)
        {
            return Items == null ? 0 : Items.Count;
        }

        /// <summary>The text of an item: the name getter's, else the display property's value.</summary>
        public override void GetItemDrawInfo(ListField listField, int row, ItemDrawInfo itemDrawInfo)
        {
            ModelElement item = Items[row] as ModelElement;
            if (PropertyElementGetter != null)
            {
                item = PropertyElementGetter(item);
            }
            if (ItemDisplayNameGetter != null)
            {
                itemDrawInfo.Text = ItemDisplayNameGetter(item);
            }
            else
            {
                DomainPropertyInfo property = Store.DomainDataDirectory.FindDomainProperty(DisplayPropertyId);
                itemDrawInfo.Text = property != null ? Convert.ToString(property.GetValue(item)) : Convert.ToString(item);
            }
            if (ItemDisplayImageGetter != null)
            {
                itemDrawInfo.Image = ItemDisplayImageGetter(item);
            }
        }

        /// <summary>Height: the header plus one line per item (only the header when collapsed).</summary>
        public virtual void UpdateSize()
        {
            double height = HeaderBounds.Height;
            if (IsExpanded && ListField != null)
            {
                height += GetItemCount(ListField) * ListField.GetItemHeight(this);
            }
            Size = new SizeD(Size.Width, height);
        }
    }

    public class DiagramItem
    {
        public DiagramItem(ShapeElement shape)
            : this(shape, null, null)
        {
        }

        public DiagramItem(ShapeElement shape, ShapeField field, ShapeSubField subField)
        {
            Shape = shape;
            Field = field;
            SubField = subField;
        }

        public ShapeElement Shape { get; private set; }
        public ShapeField Field { get; private set; }
        public ShapeSubField SubField { get; private set; }

        public override bool Equals(object obj)
        {
            DiagramItem other = obj as DiagramItem;
            return other != null && other.Shape == Shape && other.Field == Field && Equals(other.SubField, SubField);
        }

        public override int GetHashCode()
        {
            return Shape == null ? 0 : Shape.GetHashCode();
        }
    }

    public class DiagramItemCollection : Collection<DiagramItem>
    {
    }

    /// <summary>
    /// The items selected in a view; the first is the primary and focused item. Each item's element (the shape, or
    /// the element on a list row) is kept with it. Changes are reported to the view's doc view.
    /// </summary>
    public class SelectedShapesCollection : IEnumerable<DiagramItem>
    {
        private readonly List<DiagramItem> items = new List<DiagramItem>();
        private readonly List<ModelElement> elements = new List<ModelElement>();

        public int Count { get { return items.Count; } }
        /// <summary>
        /// This stub uses the first item for both the primary and the focused item; in DSL Tools
        /// the two are tracked separately, so the focused item can differ from the primary one.
        /// </summary>
        public DiagramItem PrimaryItem { get { return items.FirstOrDefault(); } }
        public DiagramItem FocusedItem { get { return items.FirstOrDefault(); } }

        public bool Contains(DiagramItem item)
        {
            return items.Contains(item);
        }

        internal event EventHandler Changed;

        /// <summary>The element an item stands for: for a row of a list compartment, the row's element; else the shape.</summary>
        internal static ModelElement ElementOf(DiagramItem item)
        {
            ElementListCompartment compartment = item.Shape as ElementListCompartment;
            ListItemSubField row = item.SubField as ListItemSubField;
            return compartment != null && row != null && row.Row < compartment.GetItemCount(null) ? compartment.Items[row.Row] as ModelElement : item.Shape;
        }

        public void Clear()
        {
            Set((DiagramItem)null);
        }

        public void Set(DiagramItem item)
        {
            Set(new DiagramItemCollection { item });
        }

        public void Set(DiagramItemCollection collection)
        {
            items.Clear();
            elements.Clear();
            foreach (DiagramItem item in collection.Where(i => i != null))
            {
                items.Add(item);
                elements.Add(ElementOf(item));
            }
            OnChanged();
        }

        public void Add(DiagramItem item)
        {
            items.Add(item);
            elements.Add(ElementOf(item));
            OnChanged();
        }

        public void Remove(DiagramItem item)
        {
            int index = items.IndexOf(item);
            if (index >= 0)
            {
                items.RemoveAt(index);
                elements.RemoveAt(index);
                OnChanged();
            }
        }

        /// <summary>Takes out the items whose element or shape is deleted; the fallback item replaces them when none is left.</summary>
        internal void RemoveDeleted(DiagramItem fallback)
        {
            DiagramItemCollection kept = new DiagramItemCollection();
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i].Shape != null && !items[i].Shape.IsDeleted && (elements[i] == null || !elements[i].IsDeleted))
                {
                    kept.Add(items[i]);
                }
            }
            if (kept.Count == items.Count)
            {
                return;
            }
            if (kept.Count == 0)
            {
                kept.Add(fallback);
            }
            Set(kept);
        }

        private void OnChanged()
        {
            EventHandler handler = Changed;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// SelectFocusedItemOrAncestor is empty here, and in-place editing is never offered:
        /// CanEditValue and HasPendingEdit always return false and EditValue does nothing, whereas
        /// DSL Tools can start and track a text edit on the focused item.
        /// </summary>
        public void SelectFocusedItemOrAncestor() { }
        public bool CanEditValue(DiagramClientView view) { return false; }
        public void EditValue(DiagramClientView view) { }
        public bool HasPendingEdit(DiagramClientView view) { return false; }

        public IEnumerator<DiagramItem> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// Clipboard and toolbox merges onto a diagram go to the diagram's model element; once the merge's transaction
    /// commits, the shapes of the merged root elements are selected in the diagram's active view.
    /// </summary>
    public class DesignSurfaceElementOperations : ElementOperations
    {
        private readonly Diagram diagram;

        public DesignSurfaceElementOperations(IServiceProvider serviceProvider, Diagram diagram)
            : base(serviceProvider, diagram.Partition)
        {
            this.diagram = diagram;
        }

        public void Merge(ModelElement targetElement, IDataObject data)
        {
            ElementGroupPrototype prototype = data.GetData(typeof(ElementGroupPrototype)) as ElementGroupPrototype;
            if (prototype == null)
            {
                return;
            }
            ElementGroup group = MergeElementGroupPrototype(targetElement, prototype);
            EventHandler<TransactionCommitEventArgs> selectShapes = null;
            selectShapes = (sender, e) =>
            {
                diagram.Store.TransactionManager.TransactionCommitted -= selectShapes;
                DiagramItemCollection items = new DiagramItemCollection();
                foreach (ShapeElement shape in group.roots.Select(r => diagram.FindShape(r)).Where(s => s != null))
                {
                    items.Add(new DiagramItem(shape));
                }
                if (items.Count > 0 && diagram.ActiveDiagramView != null)
                {
                    diagram.ActiveDiagramView.Selection.Set(items);
                }
            };
            diagram.Store.TransactionManager.TransactionCommitted += selectShapes;
        }
    }
}
