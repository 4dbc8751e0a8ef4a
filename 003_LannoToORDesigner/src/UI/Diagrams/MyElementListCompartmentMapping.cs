/*
 * Customizes how a list compartment on a compartment shape is set up: the list field at index 4 of
 * the compartment's shape fields is swapped for a MyListCompartmentListField, then the compartment
 * is wired to this mapping's getters and filled with items. InitializeCompartment does all the
 * work. The constructors only pass their arguments to the base mapping. DisableUpdate decides
 * whether the compartment resizes after its items are set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Microsoft.VisualStudio.Modeling.Diagrams;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Shell;
using LannoTo.ORDesigner.Modeling.Diagrams;
using DslDiagrams = Microsoft.VisualStudio.Modeling.Diagrams;

namespace LannoTo.ORDesigner.UI.Diagrams
{
    class MyElementListCompartmentMapping : ElementListCompartmentMapping
    {
        /// <summary>
        /// Left anchor offset for the replacement list field, so it sits flush against the
        /// compartment's left edge.
        /// </summary>
        const double LEFT = 0d;
        public MyElementListCompartmentMapping( string compartmentId, Guid domainClassId, ElementListGetter elementListGetter, DisplayStringGetter stringGetter, DisplayImageGetter imageGetter )
            : base( compartmentId, domainClassId, elementListGetter, stringGetter, imageGetter )
        { }

        public MyElementListCompartmentMapping( string compartmentId, Guid propertyId, Guid domainClassId, ElementListGetter elementListGetter, PropertyElementGetter propertyElementGetter, DisplayStringGetter stringGetter, DisplayImageGetter imageGetter )
            : base( compartmentId, propertyId, domainClassId, elementListGetter, propertyElementGetter, stringGetter, imageGetter )
        {
            DisableUpdate = false;
        }

        protected override void InitializeCompartment(Compartment compartment)
        {

            // The cast assumes the compartment is a ShapeElement; if its parent is not a
            // CompartmentShape, nothing is initialized.
            CompartmentShape shape = (compartment as ShapeElement).ParentShape as CompartmentShape;
            if (shape != null)
            {
                ElementListCompartment listCompartment = compartment as ElementListCompartment;
                if (listCompartment != null)
                {
                    // The type check makes the swap happen once; later calls keep the existing
                    // replacement field and only refresh the bindings and items below.
                    if (listCompartment.ShapeFields[4].GetType() != typeof(MyListCompartmentListField))
                    {

                        // The replacement copies the source field's name, selected-text brush and
                        // default pen, so it draws with the same resources.
                        ListField srcListField = (ListField)listCompartment.ShapeFields[4];
                        MyListCompartmentListField field = new MyListCompartmentListField(srcListField.Name)
                        {
                            SelectedTextBrushId = srcListField.SelectedTextBrushId,
                            DefaultPenId = srcListField.DefaultPenId
                        };
                        field.AnchoringBehavior.SetLeftAnchor(AnchoringBehavior.Edge.Left, LEFT);

                        // HeaderBackgroundField is not public, so it is read by reflection; the
                        // new field is anchored to its bottom edge so the list starts just below
                        // the header.
                        AreaField headerBackgroundField = listCompartment.GetType().GetProperty("HeaderBackgroundField",
                                             BindingFlags.NonPublic | BindingFlags.Instance
                                                                       ).GetValue(listCompartment, null) as AreaField;

                        field.AnchoringBehavior.SetTopAnchor(headerBackgroundField, AnchoringBehavior.Edge.Bottom, 0d);
                        field.AnchoringBehavior.SetRightAnchor(AnchoringBehavior.Edge.Right, 0.0d);
                        listCompartment.ShapeFields[4] = field;
                    }

                    listCompartment.DisplayPropertyId = this.PropertyId;
                    listCompartment.ItemDisplayNameGetter = this.StringGetter;
                    listCompartment.PropertyElementGetter = this.PropertyElementGetter;
                    listCompartment.ItemDisplayImageGetter = this.ImageGetter;
                    listCompartment.DefaultCreationDomainClass = listCompartment.Store.DomainDataDirectory.FindDomainClass( this.DefaultDomainClassId );

                    // Items is set by reflection with the list built from the parent shape's model
                    // element.
                    IList list = this.ElementListGetter( shape.ModelElement );
                    PropertyInfo propInfo = typeof( ElementListCompartment ).GetProperty( "Items", BindingFlags.Public | BindingFlags.Instance );
                    propInfo.SetValue( listCompartment, list, null );
                    // When DisableUpdate is true the compartment keeps its current size and is
                    // only redrawn.
                    if ( !this.DisableUpdate )
                    {
                        listCompartment.UpdateSize();
                    }
                    listCompartment.Invalidate();
                }
            }
        }

        public bool DisableUpdate
        {
            get;
            set;
        }
    }
}
