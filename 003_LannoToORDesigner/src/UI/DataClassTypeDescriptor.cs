/*
 * Builds the property grid entries for a DataClass model element. For entity classes,
 * GetProperties starts from the base descriptor's collection and adds default insert, update and
 * delete method entries, Left, Top and Width layout entries that read and move the class's diagram
 * shape, and in some cases a DataContext entry that the nested converter shows as a boolean. For
 * non-entity classes it only drops a fixed list of entries. The layout descriptors share a
 * DiagramClientView created anew on each GetProperties call and convert between world and device
 * coordinates through it.
 */
namespace LannoTo.ORDesigner.UI {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.ComponentModel;
    using System.Drawing;

    using Microsoft.VisualStudio.Modeling;
    using Microsoft.VisualStudio.Modeling.Design;
    using Microsoft.VisualStudio.Modeling.Diagrams;

    using LannoTo.ORDesigner.Common;

    using Microsoft.VisualStudio.TextTemplating;
    using LannoTo.ORDesigner.Resources;
    using LannoTo.ORDesigner.Properties;
    using CSharp = LannoTo.CodeGenerator;

    internal class DataClassTypeDescriptor: DesignerElementTypeDescriptorBase {
        /// <summary>
        /// Shows whether a DataContextProperty is present as True or False and, when one is
        /// present, lets the grid expand it into its own sub-properties.
        /// </summary>
        internal class DataContextPropertyConverter : BooleanConverter {
            public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes) {
                List<PropertyDescriptor> propertyList = new List<PropertyDescriptor>();

                if (value is DataContextProperty) {
                    PropertyDescriptorCollection contextProperties = TypeDescriptor.GetProperties(value);
                    for (int i = 0; i < contextProperties.Count; i++) {
                        PropertyDescriptor pd = contextProperties[i];
                        // Hides the links back to the document and owning class and the raw CLR
                        // attributes; the access modifier, document and custom attribute entries
                        // are then added in their place.
                        if (pd.Name != "Document" && pd.Name != "DataClass" && pd.Name != "ClrAttributes") {
                            propertyList.Add(pd);
                        }
                    }
                    propertyList.Add(new MemberTypeDescriptor.AccessModifierDescriptor());

                    PropertyDescriptorCollection newColl = new PropertyDescriptorCollection(propertyList.ToArray());
                    NamedElement.AddDocumentToProperties(newColl);
                    NamedElement.AddCustomAttributesToProperties(newColl);

                    return newColl;
                }

                return base.GetProperties(context, value, attributes);
            }

            public override bool GetPropertiesSupported(ITypeDescriptorContext context) {
                // Expansion is offered only when the grid is editing a ClassShape whose class has
                // at least one DataContextProperty.
                if (context.Instance is ClassShape && ((ClassShape)context.Instance).ModelElement.DataContextProperties.Count > 0) {
                    return true;
                }
                return false;
            }

            public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) {
                return true;
            }

            public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType) {
                // A present property reads "True" and a null value converted to string reads
                // "False"; this matches DataContextPropertyDescriptor.GetValue, which yields the
                // first property or null.
                if (value is DataContextProperty) {
                    return true.ToString();
                }
                if (value == null && destinationType == typeof(string)) {
                    return false.ToString();
                }
                return base.ConvertTo(context, culture, value, destinationType);
            }
        }
        internal class DataContextPropertyDescriptor : NamedElementPropertyDescriptor {
            private readonly DataClassBase dataClass;
            /// <summary>
            /// Shared by every instance; the converter attribute is what routes display and
            /// expansion through DataContextPropertyConverter.
            /// </summary>
            internal static Attribute[] DataContextPropertyAttributes = new Attribute[] {
                new DisplayNameAttribute("DataContext"),
                new DescriptionAttribute("Generate a dataContext property for the entity class."),
                new CategoryAttribute("Code Generation"),
                new TypeConverterAttribute(typeof(DataContextPropertyConverter))
            };
            public DataContextPropertyDescriptor(DataClassBase dataClass)
                : base(dataClass.DataContextProperties.FirstOrDefault(), DataContextPropertyAttributes) {
                this.dataClass = dataClass;
            }
            public override object GetValue(object component) {
                return dataClass.DataContextProperties.FirstOrDefault();
            }

            public override void SetValue(object component, object value) {
                // Only bool values act and anything else is ignored. False removes every
                // DataContextProperty, and true adds a new one with a protected setter, each
                // inside its own committed store transaction.
                if (value is bool) {

                    if (!(bool)value) {
                        using (Transaction tran = dataClass.Store.TransactionManager.BeginTransaction()) {
                            dataClass.DataContextProperties.Clear();
                            tran.Commit();
                        }
                    } else {
                        using (Transaction tran = dataClass.Store.TransactionManager.BeginTransaction()) {
                            DataContextProperty dc = new DataContextProperty(dataClass.Store);
                            dc.SetterAccessModifier = CSharp.AccessModifier.Protected;
                            dataClass.DataContextProperties.Add(dc);
                            tran.Commit();
                        }
                    }
                }
            }
        }


        internal class DataClassLeftDescriptor : NamedElementPropertyDescriptor {
            private readonly NodeShape shape;
            private readonly DiagramClientView clientView;
            public DataClassLeftDescriptor(NamedElement element, Attribute[] attributes, DiagramClientView clientView)
                : base(element, attributes) {
                this.clientView = clientView;
                // The shape is looked up once on the current diagram; if none is found, GetValue
                // reports 0 and SetValue does nothing.
                ORDesignerDiagram diagram = DiagramUtils.CurrentDiagram;
                this.shape = diagram.FindShape(element) as NodeShape;
            }
            public override object GetValue(object component) {
                if (this.shape == null)
                    return 0;
                // Reports the shape's left edge in device units of the shared client view rather
                // than in world units.
                return this.clientView.WorldToDevice(this.shape.Location).X;
            }
            public override void SetValue(object component, object value) {
                if (shape == null)
                    return;

                using (Transaction transaction = shape.Store.TransactionManager.BeginTransaction("Shape_Move")) {
                    // Only X changes: with the shape at device (40, 75) and a value of "120", the
                    // point becomes (120, 75) and is converted back to world coordinates, so Top
                    // is kept.
                    Point point = clientView.WorldToDevice(shape.Location);
                    point = new Point(Convert.ToInt32(value), point.Y);
                    shape.Location = clientView.DeviceToWorld(point);
                    transaction.Commit();
                }
            }
        }
        internal class DataClassTopDescriptor : NamedElementPropertyDescriptor {
            private readonly NodeShape shape;
            private readonly DiagramClientView clientView;
            /// <summary>
            /// Mirrors DataClassLeftDescriptor on the Y axis, with the same behaviour when no shape
            /// is found.
            /// </summary>
            public DataClassTopDescriptor(NamedElement element, Attribute[] attributes, DiagramClientView clientView)
                : base(element, attributes) {
                this.clientView = clientView;
                ORDesignerDiagram diagram = DiagramUtils.CurrentDiagram;
                this.shape = diagram.FindShape(element) as NodeShape;
            }
            public override object GetValue(object component) {
                if (this.shape == null)
                    return 0;
                return this.clientView.WorldToDevice(this.shape.Location).Y;
            }
            public override void SetValue(object component, object value) {
                if (shape == null)
                    return;

                using (Transaction transaction = shape.Store.TransactionManager.BeginTransaction("Shape_Move")) {
                    Point point = clientView.WorldToDevice(shape.Location);
                    // Keeps the current device X and replaces only Y with the value converted by
                    // Convert.ToInt32.
                    point = new Point(point.X, Convert.ToInt32(value));
                    shape.Location = clientView.DeviceToWorld(point);
                    transaction.Commit();
                }
            }
        }
        internal class DataClassWidthDescriptor : NamedElementPropertyDescriptor {
            private readonly ClassShape shape;
            private readonly DiagramClientView clientView;

            /// <summary>
            /// Needs a ClassShape rather than any NodeShape; the size is converted between world
            /// and device units the same way the Left and Top descriptors convert position.
            /// </summary>
            public DataClassWidthDescriptor(DataClass element, Attribute[] attributes, DiagramClientView clientView)
                : base(element, attributes) {
                this.clientView = clientView;
                ORDesignerDiagram diagram = DiagramUtils.CurrentDiagram;
                this.shape = diagram.FindShape(element) as ClassShape;
            }
            public override object GetValue(object component) {
                if (shape == null)
                    return 0;

                SizeD size = shape.Size;
                return this.clientView.WorldToDevice(size).Width;
            }

            public override void SetValue(object component, object value) {
                if (shape == null)
                    return;

                using (Transaction transaction = shape.Store.TransactionManager.BeginTransaction("Shape_Move")) {

                    // Height is kept in device units and only the width is replaced; the change
                    // commits under the same "Shape_Move" transaction name that moves use.
                    Size size = clientView.WorldToDevice(shape.Size);
                    size = new Size(Convert.ToInt32(value), size.Height);
                    shape.Size = clientView.DeviceToWorld(size);
                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// Replaced on every GetProperties call, so the constructor's view is soon discarded; the
        /// layout descriptors built in a call keep the instance passed to them.
        /// </summary>
        private DiagramClientView clientView;
        /// <summary>
        /// Entry names removed from the grid when the class is not an entity class.
        /// </summary>
        private static readonly string[] nonEntityHiddenProperties = new string[] {
            "Source",
            "EntityBaseClass"
        };
        public DataClassTypeDescriptor(ICustomTypeDescriptor parent, ModelElement instance)
            : base(parent, instance) {
            clientView = new DiagramClientView();
        }

        public override PropertyDescriptorCollection GetProperties(Attribute[] attributes) {
            clientView = new DiagramClientView();
            PropertyDescriptorCollection oldProperties = base.GetProperties(attributes);
            DataClass dc = (DataClass)ModelElement;
            if (dc.IsEntityClass) {
                if (!DesignerOptions.DisableStoreProcedure) {
                    // The three default method entries are skipped entirely when
                    // DesignerOptions.DisableStoreProcedure is set.
                    DefaultRelatedMethodPropertyDescriptor InsertMethod = new DefaultRelatedMethodPropertyDescriptor(dc, RelatedMethodType.InsertMethod, RelatedMethod.DefaultInsert);
                    DefaultRelatedMethodPropertyDescriptor UpdateMethod = new DefaultRelatedMethodPropertyDescriptor(dc, RelatedMethodType.UpdateMethod, RelatedMethod.DefaultUpdate);
                    DefaultRelatedMethodPropertyDescriptor DeleteMethod = new DefaultRelatedMethodPropertyDescriptor(dc, RelatedMethodType.DeleteMethod, RelatedMethod.DefaultDelete);
                    oldProperties.Add(InsertMethod);
                    oldProperties.Add(UpdateMethod);
                    oldProperties.Add(DeleteMethod);
                }

                // Each layout entry gets its own attribute array; the base constructor turns the
                // Int32Converter named here into the descriptor's Converter.
                Attribute[] layoutAttributes = new Attribute[] {
					new TypeConverterAttribute(typeof(Int32Converter)),
					new DisplayNameAttribute("Left"),
					new CategoryAttribute("Layout"),
					new DescriptionAttribute("The entity class left."),
				};
                // The class itself is passed as the element, so this entry's property name is the
                // class's name.
                oldProperties.Add(new DataClassLeftDescriptor(dc, layoutAttributes, clientView));

                layoutAttributes = new Attribute[] {
					new TypeConverterAttribute(typeof(Int32Converter)),
					new DisplayNameAttribute("Top"),
					new CategoryAttribute("Layout"),
					new DescriptionAttribute("The entity class top."),
				};
                oldProperties.Add(new DataClassTopDescriptor(dc, layoutAttributes, clientView));

                layoutAttributes = new Attribute[] {
					new TypeConverterAttribute(typeof(Int32Converter)),
					new DisplayNameAttribute("Width"),
					new CategoryAttribute("Layout"),
					new DescriptionAttribute("The entity class width."),
				};
                oldProperties.Add(new DataClassWidthDescriptor(dc, layoutAttributes, clientView));
                // The DataContext entry is offered only for the DotNet35 framework and only on
                // classes without a base class.
                if (dc.DataContext.Framework == LannoTo.CodeGenerator.Framework.DotNet35 && dc.BaseClass == null) {
                    oldProperties.Add(new DataContextPropertyDescriptor(dc));
                }
                NamedElement.AddDocumentToProperties(oldProperties);
                NamedElement.AddCustomAttributesToProperties(oldProperties);
                var dataContext = DiagramUtils.GetDataContext(dc);
                if (dataContext.Framework == LannoTo.CodeGenerator.Framework.Hibernate) {
                    // Single requires exactly one entry named "Source" and throws otherwise; that
                    // entry is removed and re-added as a proxy so it appears under the Hibernate
                    // mapping category with the display name "Table".
                    var sourceDescriptor = oldProperties.Cast<PropertyDescriptor>().Single((o) => o.Name == "Source");
                    oldProperties.Remove(sourceDescriptor);
                    sourceDescriptor = new PropertyDescriptorProxy(
                        sourceDescriptor,
                            new CategoryAttribute(DslResources.PropertyCategory_HibernateMapping),
                            new DisplayNameAttribute("Table")
                        );
                    oldProperties.Add(sourceDescriptor);
                }

                return oldProperties;
            } else {
                // Builds a fresh collection instead of removing from oldProperties, keeping each
                // entry whose name is not in nonEntityHiddenProperties.
                PropertyDescriptorCollection props = new PropertyDescriptorCollection(null);
                foreach (PropertyDescriptor prop in oldProperties) {
                    if (!StringUtil.ListContains(nonEntityHiddenProperties,
                        prop.Name, false)) {
                        props.Add(prop);
                    }
                }
                return props;
            }
        }

        /// <summary>
        /// Resource string used as the component class name for this descriptor.
        /// </summary>
        protected override string ClassName {
            get { return ResourceStrings.CompClassName_DataClass; }
        }

        protected override string HelpKeyword {
            get { return "Microsoft.VisualStudio.LinqSQLDesigner.Class"; }
        }
    }
}
