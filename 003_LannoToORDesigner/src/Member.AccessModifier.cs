/*
 * Shows a Member's AccessModifier and SetterAccessModifier in the property grid as one expandable
 * entry. MyAccessModifierConverter renders the entry as a single "… get; … set;" line and supplies
 * two child descriptors, Getter and Setter. Each child is a ModifierDescriptor with its own
 * converter and description attributes. Edits made through the children run inside a store
 * transaction and keep SetterAccessModifier from ending up below AccessModifier.
 * RefreshModelElement redraws the diagrams that show an element.
 */
namespace LannoTo.ORDesigner
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    using EnvDTE;

    using Microsoft.VisualStudio;
    using Microsoft.VisualStudio.Modeling;
    using Microsoft.VisualStudio.Modeling.Design;

    internal abstract partial class Member
    {
        /// <summary>
        /// Attributes for the combined entry: its converter, plus a display name, category and
        /// description looked up in the DslResources resource set.
        /// </summary>
        internal static Attribute[] PropertyAttributes = new Attribute[]
			{
				new TypeConverterAttribute(typeof(MyAccessModifierConverter)),
				new DisplayNameResourceAttribute("Member_AccessModifierName", typeof(Member), "LannoTo.ORDesigner.Properties.DslResources"),
				new CategoryResourceAttribute("Member_AccessModifierCategory", typeof(Member), "LannoTo.ORDesigner.Properties.DslResources"), 
				new DescriptionResourceAttribute("Member_AccessModifierDescription", typeof(Member), "LannoTo.ORDesigner.Properties.DslResources")
			};

        /// <summary>
        /// Child attributes. The setter and getter lists differ only in their description key, and
        /// both use the UI AccessModifierConverter.
        /// </summary>
        internal static Attribute[] SetterPropertyAttributes = new Attribute[]
			{
				new TypeConverterAttribute(typeof(LannoTo.ORDesigner.UI.AccessModifierConverter)),
				new DescriptionResourceAttribute("Member_SetterAccessModifierDescription", typeof(Member), "LannoTo.ORDesigner.Properties.DslResources")
			};
        internal static Attribute[] GetterPropertyAttributes = new Attribute[]
			{
				new TypeConverterAttribute(typeof(LannoTo.ORDesigner.UI.AccessModifierConverter)),
				new DescriptionResourceAttribute("Member_GetterAccessModifierDescription", typeof(Member), "LannoTo.ORDesigner.Properties.DslResources")
			};


        #region Domain property Refresh
        /// <summary>
        /// Invalidates the diagram of each shape that presents Element so that it repaints. A null
        /// element and shapes with no diagram are skipped. A diagram that holds several shapes of
        /// the element is invalidated once per shape.
        /// </summary>
        internal static void RefreshModelElement(ModelElement Element)
        {
            if (Element != null)
            {
                foreach (Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement Shape in
                    Microsoft.VisualStudio.Modeling.Diagrams.PresentationViewsSubject.GetPresentation(Element))
                {
                    if (Shape.Diagram != null)
                    {
                        Shape.Diagram.Invalidate();
                    }
                }
            }
        }
        #endregion

        #region MyAccessModifierConverter
        internal class MyAccessModifierConverter : global::System.ComponentModel.TypeConverter
        {
            public override
            object ConvertTo(
                    global::System.ComponentModel.ITypeDescriptorContext context,
                    System.Globalization.CultureInfo culture,
                    object value,
                    Type destinationType)
            {
                global::LannoTo.ORDesigner.Member m = value as global::LannoTo.ORDesigner.Member;
                if (m != null)
                {
                    // Each placeholder receives AccessModifierConverter.ConvertToString of the
                    // getter value and of the setter value. A value that is not a Member gives an
                    // empty string, whatever destinationType is.
                    string str = "{0} get; {1} set;";
                    return string.Format(str, LannoTo.ORDesigner.UI.AccessModifierConverter.ConvertToString(m.AccessModifier), LannoTo.ORDesigner.UI.AccessModifierConverter.ConvertToString(m.SetterAccessModifier));
                }
                return string.Empty;
            }

            public override
            global::System.ComponentModel.PropertyDescriptorCollection GetProperties(
                    global::System.ComponentModel.ITypeDescriptorContext context,
                    object value,
                    Attribute[] attributes)
            {
                // Always returns the same two children, ignoring value and the attributes filter.
                // Their names decide which property ModifierDescriptor reads and writes.
                var proppty = new global::System.ComponentModel.PropertyDescriptorCollection(null)
													{
														new ModifierDescriptor("Getter", GetterPropertyAttributes),
														new ModifierDescriptor("Setter", SetterPropertyAttributes),
													};
                return proppty;
            }

            public override
            bool GetPropertiesSupported(
                        global::System.ComponentModel.ITypeDescriptorContext context)
            {
                // Returning true lets the grid expand the entry and call GetProperties.
                return true;
            }

        }
        private class ModifierDescriptor : global::System.ComponentModel.PropertyDescriptor
        {
            public ModifierDescriptor(string name, Attribute[] attributes)
                : base(name, attributes)
            {
            }

            public override bool CanResetValue(object component)
            {
                return false;
            }

            public override object GetValue(object component)
            {
                if ((component is Member))
                {
                    // Only the name "Setter" reads SetterAccessModifier. Any other name, including
                    // "Getter", reads AccessModifier. A component that is not a Member is returned
                    // as it is.
                    if (Name == "Setter")
                        return ((Member)component).SetterAccessModifier;
                    else
                        return ((Member)component).AccessModifier;
                }
                return component;
            }

            public override void ResetValue(object component)
            {
            }

            public override void SetValue(object component, object value)
            {
                // Values that are not an AccessModifier, and components that are not a Member, are
                // ignored without error.
                if (component is Member && value is global::LannoTo.CodeGenerator.AccessModifier)
                {
                    var self = component as Member;
                    if (Name == "Setter")
                    {
                        // Assigning the current value opens no transaction.
                        if (self.SetterAccessModifier != (global::LannoTo.CodeGenerator.AccessModifier)value)
                        {
                            // The assignment and the clamp below commit together. On any exception
                            // both are rolled back and the exception is rethrown.
                            var tran = self.Store.TransactionManager.BeginTransaction();
                            try
                            {
                                self.SetterAccessModifier = (global::LannoTo.CodeGenerator.AccessModifier)value;
                                // Clamps on the underlying enum values: a requested setter value
                                // lower than AccessModifier is replaced by AccessModifier. With
                                // AccessModifier 3 and a requested setter of 1, the setter ends at
                                // 3.
                                if (self.SetterAccessModifier < self.AccessModifier) self.SetterAccessModifier = self.AccessModifier;
                                tran.Commit();
                            }
                            catch
                            {
                                tran.Rollback();
                                throw;
                            }
                        }
                    }
                    else
                    {
                        if (self.AccessModifier != (global::LannoTo.CodeGenerator.AccessModifier)value)
                        {
                            var tran = self.Store.TransactionManager.BeginTransaction();
                            try
                            {
                                self.AccessModifier = (global::LannoTo.CodeGenerator.AccessModifier)value;
                                // Raising AccessModifier pulls the setter along: with a setter of
                                // 1 and a new AccessModifier of 2, the setter becomes 2. Each
                                // assignment goes through the property handlers' SetValue, which
                                // raises their change notifications.
                                if (self.SetterAccessModifier < self.AccessModifier) self.SetterAccessModifier = self.AccessModifier;
                                tran.Commit();
                            }
                            catch
                            {
                                tran.Rollback();
                                throw;
                            }
                        }
                    }
                }
            }

            public override bool ShouldSerializeValue(object component)
            {
                // Returning false means the grid never marks either child as changed from a
                // default.
                return false;
            }
            public override Type ComponentType
            {
                get { return typeof(global::LannoTo.CodeGenerator.AccessModifier); }
            }

            public override bool IsReadOnly
            {
                get { return false; }
            }

            public override Type PropertyType
            {
                get { return typeof(Guid); }
            }
        }
        #endregion
    }
}
