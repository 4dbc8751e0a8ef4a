/*
 * Draws a DataClass model element as a rounded rectangle with a gradient background, taking its
 * colours, compartments, mappings, shape fields and default size from the shared ClassShapeStyle
 * instance. EnsureCompartments rebuilds the nested compartments in description order. That order
 * is what makes the first nested child the properties compartment and the optional second one the
 * navigation compartment. Mouse events go to PropertiesDragDropHelper before the base class sees
 * them, and double-clicking starts in-place editing of the field or list row that was hit. Insert
 * adds a new property to the class, and an inline add rule decides whether the properties
 * compartment starts shown.
 */
namespace LannoTo.ORDesigner
{
    using LannoTo.ORDesigner.Modeling.Diagrams;
    using LannoTo.ORDesigner.UI;
    using Microsoft.VisualStudio.Modeling;
    using Microsoft.VisualStudio.Modeling.Diagrams;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Security.Permissions;
    using System.Windows.Forms;

    internal class ClassShape : ClassShapeBase
    {
        /// <summary>
        /// Shared by all ClassShape instances and created lazily on the first
        /// GetCompartmentMappings call; only the DataClass key is ever added.
        /// </summary>
        private static Dictionary<Type, CompartmentMapping[]> compartmentMappings;
        /// <summary>
        /// Read from the style once and then reused by every instance.
        /// </summary>
        private static CompartmentDescription[] compartmentDescriptions;
        private LannoTo.ORDesigner.UI.ClassShapeStyle style;
        private bool mouseDownAtProperty;

        /// <summary>
        /// Passes the store's default partition, or null when store is null, on to the partition
        /// constructor.
        /// </summary>
        public ClassShape(Store store, params PropertyAssignment[] propertyAssignments)
            : this((store != null) ? store.DefaultPartition : null, propertyAssignments)
        {
        }

        public ClassShape(Partition partition, params PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }

        public ElementListCompartment PropertiesCompartment
        {
            get
            {
                // Depends on EnsureCompartments adding compartments in description order; yields
                // null when the first child is not an ElementListCompartment.
                return (base.NestedChildShapes[0] as ElementListCompartment);
            }
        }

        public ElementListCompartment NavigationCompartment
        {
            get
            {
                // Present only when the style describes more than one compartment; otherwise
                // callers get null.
                if (base.NestedChildShapes.Count > 1)
                {
                    return (base.NestedChildShapes[1] as ElementListCompartment);
                }
                return null;
            }
        }

        public DataClass ModelElement
        {
            get
            {
                return (base.ModelElement as DataClass);
            }
        }

        public bool IsEntityClass
        {
            get
            {
                // A shape with no DataClass attached is treated as an entity class.
                return ((this.ModelElement == null) || this.ModelElement.IsEntityClass);
            }
        }

        public override void OnDoubleClick(DiagramPointEventArgs e)
        {
            // When one list row is hit, its subfield edits just that row; otherwise the whole
            // field is edited. Either way editing uses the diagram's first client view, and the
            // base handler still runs afterwards.
            if (e.HitDiagramItem != null)
            {
                DiagramItem hitDiagramItem = e.HitDiagramItem;
                if (hitDiagramItem != null)
                {
                    if (hitDiagramItem.SubField != null)
                    {
                        hitDiagramItem.SubField.EditValue(hitDiagramItem.Shape, hitDiagramItem.Field, (DiagramClientView)base.Diagram.ClientViews[0]);
                    }
                    else if (hitDiagramItem.Field != null)
                    {
                        hitDiagramItem.Field.EditValue(hitDiagramItem.Shape, (DiagramClientView)base.Diagram.ClientViews[0]);
                    }
                }
            }
            base.OnDoubleClick(e);
        }

        public override void OnMouseDown(DiagramMouseEventArgs e)
        {
            // The drag-drop helper sees each mouse event before the base shape processes it.
            PropertiesDragDropHelper.OnMouseDown(this, e);
            base.OnMouseDown(e);
        }

        public override void OnMouseUp(DiagramMouseEventArgs e)
        {
            PropertiesDragDropHelper.OnMouseUp(this, e);
            base.OnMouseUp(e);
        }

        public override void OnMouseEnter(DiagramPointEventArgs e)
        {
            PropertiesDragDropHelper.OnMouseEnter(this, e);
            base.OnMouseEnter(e);
        }

        public override void OnMouseLeave(DiagramPointEventArgs e)
        {
            PropertiesDragDropHelper.OnMouseLeave(this, e);
            base.OnMouseLeave(e);
        }

        public ORDesignerDiagram Diagram
        {
            get
            {
                return ((ORDesignerDiagram)base.Diagram);
            }
        }

        [UIPermission(SecurityAction.Demand, Clipboard=UIPermissionClipboard.OwnClipboard)]
        public DragDropEffects DoDragDrop(object data, DragDropEffects allowedEffects)
        {
            // The drag starts from the diagram's first client view.
            return ((DiagramClientView)base.Diagram.ClientViews[0]).DoDragDrop(data, allowedEffects);
        }

        protected override void InitializeResources(StyleSet classStyleSet)
        {
            // Outline pen with a fixed colour and a very thin width in diagram units.
            PenSettings penSettings = new PenSettings
            {
                Color = Color.FromArgb(255, 0x7f, 0x92, 0x76),
                Width = 0.01f
            };
            classStyleSet.OverridePen(DiagramPens.ShapeOutline, penSettings);
            BrushSettings brushSettings = new BrushSettings
            {
                Color = Style.BackgroundColor
            };
            classStyleSet.OverrideBrush(DiagramBrushes.ShapeBackground, brushSettings);
            FontSettings settings3 = new FontSettings
            {
                Style = FontStyle.Bold,
                Size = 0.1111111f
            };
            // Registers a bold variant of ShapeText under the id "ShapeTextBold8" so fields can
            // refer to it by that id.
            classStyleSet.AddFont(new StyleSetResourceId(string.Empty, "ShapeTextBold8"), DiagramFonts.ShapeText, settings3);
        }

        public override bool HasBackgroundGradient
        {
            get { return true; }
        }
        public override LinearGradientMode BackgroundGradientMode
        {
            get { return Style.BackgroundGradientMode; }
        }

        public override ShapeGeometry ShapeGeometry
        {
            get
            {
                return ShapeGeometries.RoundedRectangle;
            }
        }

        public override CompartmentDescription[] GetCompartmentDescriptions()
        {
            if (compartmentDescriptions == null)
            {
                // Because the array is cached in a static field, later changes to the style's
                // descriptions do not reach shapes.
                compartmentDescriptions = Style.CompartmentDescriptions;
            }
            return compartmentDescriptions;
        }

        private static LannoTo.ORDesigner.UI.ClassShapeStyle Style
        {
            get
            {
                return LannoTo.ORDesigner.UI.ClassShapeStyle.Instance;
            }
        }

        protected override CompartmentMapping[] GetCompartmentMappings(Type melType)
        {
            if (melType == null)
            {
                throw new ArgumentNullException("melType");
            }
            CompartmentMapping[] mappingArray;
            // The first call builds the cache with a single entry, for DataClass.
            if (compartmentMappings == null)
            {
                compartmentMappings = new Dictionary<Type, CompartmentMapping[]>();
                mappingArray = Style.CompartmentMapping;
                compartmentMappings.Add(typeof(DataClass), mappingArray);
            }
            CompartmentMapping[] mappings;
            // Lookup is by exact type, so any type other than DataClass, including a subclass,
            // gets an empty array and therefore no compartment mappings.
            if (compartmentMappings.TryGetValue(melType, out mappings))
            {
                return mappings;
            }
            return new CompartmentMapping[0];
        }

        /// <summary>
        /// Linear scan that returns the first mapping whose CompartmentId equals Name, or null when
        /// none match; every element must be an ElementListCompartmentMapping because the foreach
        /// casts each one.
        /// </summary>
        internal static ElementListCompartmentMapping FindMap(CompartmentMapping[] baseMapping, string Name)
        {
            foreach (ElementListCompartmentMapping mapping in baseMapping)
            {
                if (mapping.CompartmentId == Name)
                {
                    return mapping;
                }
            }
            return null;
        }

        protected override void InitializeShapeFields(IList<ShapeField> shapeFields)
        {
            // Appends the style's fields to the list supplied by the base class, after anything
            // already in it.
            foreach (ShapeField field in Style.ShapeFields)
            {
                shapeFields.Add(field);
            }
        }

        public override void OnKeyPress(DiagramKeyPressEventArgs e)
        {
            base.OnKeyPress(e);
        }

        public override void OnKeyDown(DiagramKeyEventArgs e)
        {
            // Insert adds a new property to this shape's DataClass on DiagramUtils.CurrentDiagram
            // and skips the base key handling.
            if (e.KeyCode == Keys.Insert)
            {
                DataClass dataClass = ModelElement;
                ORDesignerDiagram dgm = DiagramUtils.CurrentDiagram;
                DiagramUtils.AddAndSelectNewProperty(dataClass, dgm);
            }
            else
            {
                base.OnKeyDown(e);
            }
            // When nothing else handled the key and the target is a list compartment, Down moves
            // navigation and selection to that compartment's first child item.
            if (!e.Handled
                && (e.TargetItem != null)
                && (e.TargetItem.Shape is ElementListCompartment))
            {
                Keys keyData;
                switch ((keyData = e.KeyData))
                {
                    case Keys.Down:
                        {
                            DiagramItem newItem = e.TargetItem.Shape.FindFirstChild(true);
                            base.NavigateTo(newItem, e.DiagramClientView.Selection);
                            e.DiagramClientView.Selection.Set(newItem);
                            e.Handled = true;
                            return;
                        }
                }
            }
        }

        public override void EnsureCompartments()
        {
            // Clearing first means repeated calls rebuild the compartments instead of adding
            // duplicates.
            base.NestedChildShapes.Clear();
            CompartmentDescription[] compartmentDescriptions = GetCompartmentDescriptions();
            foreach (CompartmentDescription description in compartmentDescriptions)
            {
                Compartment compartment = description.CreateCompartment(base.Partition);
                // Each compartment is added to the shape before it is initialised from its
                // description.
                base.NestedChildShapes.Add(compartment);
                compartment.InitializeFromDescription(description);
            }
            // Mappings and anchoring both need the new compartments to be in place already.
            InitializeFromMappings();
            AnchorAllCompartments();
            if (this.NavigationCompartment != null)
            {
                // Each rebuild creates a new navigation compartment, so each one gets the handler
                // once; the handler is static and holds no reference to the shape.
                this.NavigationCompartment.KeyUp += new DiagramKeyEventHandler(ClassShape.NavigationCompartmentKeyUpHandler);
            }
        }

        public override SizeD DefaultSize
        {
            get
            {
                return Style.DefaultSize;
            }
        }

        private static void NavigationCompartmentKeyUpHandler(object sender, DiagramKeyEventArgs e)
        {
            // Marks Insert key-up as handled inside the navigation compartment.
            if (e.KeyCode == Keys.Insert)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Runs inline when a ClassShape is added. The properties compartment is shown only when
        /// the DataClass has at least one member property, so a class with zero properties starts
        /// with it hidden.
        /// </summary>
        [RuleOn(typeof(ClassShape), FireTime=TimeToFire.Inline)]
        internal class ClassShapeAddRule : AddRule
        {
            public override void ElementAdded(ElementAddedEventArgs e)
            {
                ClassShape modelElement = e.ModelElement as ClassShape;
                if ((modelElement != null) && (modelElement.ModelElement != null))
                {
                    var la = modelElement.ModelElement;
                    la.ShowPropertiesCompartment = !(la.MemberProperty.Count == 0);
                }
            }
        }
    }
}
