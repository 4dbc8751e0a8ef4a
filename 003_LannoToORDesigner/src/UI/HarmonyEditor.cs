/*
 * Type-descriptor helpers for the designer's property grid. The first is a placeholder property
 * descriptor that carries only a name and attributes. The second is a cardinality converter that
 * offers ManyToMany only under the CVDynamics20 framework.
 */
namespace LannoTo.ORDesigner.UI {
    using System;
    using System.ComponentModel;
    using Microsoft.VisualStudio.Modeling;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows.Forms;

    /// <summary>
    /// These are fed into the property tree and they determine the name of the property when editing.
    /// </summary>
    internal class CustomAttributesPropertyDescriptor : PropertyDescriptor {
        /// <summary>
        /// The descriptor holds no value: reads return null, writes and resets do nothing, and it
        /// is never serialized. It only contributes its name and attributes to the grid.
        /// </summary>
        public CustomAttributesPropertyDescriptor(string name, Attribute[] attrs) : base(name, attrs) {
        }

        public override bool CanResetValue(object component) {
            return false;
        }

        public override object GetValue(object component) {
            return null;
        }

        public override void ResetValue(object component) {
        }

        public override void SetValue(object component, object value) {
        }

        public override bool ShouldSerializeValue(object component) {
            return false;
        }

        public override Type ComponentType {
            get { return typeof(ModelElement); }
        }

        public override bool IsReadOnly {
            get { return false; }
        }

        public override Type PropertyType {
            get { return typeof(Guid); }
        }
    }

    /// <summary>
    /// GetNames and GetValues list their entries in the same order, so the i-th name labels the
    /// i-th value.
    /// </summary>
    internal class CardinalityConverter:LanguageDependentConverter {
        protected override string[] GetNames(ITypeDescriptorContext context) {
            // Under CVDynamics20 three names are offered; under any other framework only OneToOne
            // and OneToMany are offered. Here the framework comes from the descriptor context.
            if (DataContext.GetFramework(context) == LannoTo.CodeGenerator.Framework.CVDynamics20) {
                return new string[] { 
                    "OneToOne",
                    "OneToMany",
                    "ManyToMany"
                };
            } 

            return new string[] { 
                "OneToOne",
                "OneToMany"
            };
        }

        protected override object[] GetValues(ITypeDescriptorContext context) {
            // The values come from DslUtility.Framework rather than from the context. With
            // CVDynamics20 they are OneToOne, OneToMany and ManyToMany; otherwise they are the
            // first two.
            if (DslUtility.Framework == LannoTo.CodeGenerator.Framework.CVDynamics20) {
                return new object[] { CardinalityEnum.OneToOne, CardinalityEnum.OneToMany, CardinalityEnum.ManyToMany };
            }

            return new object[] { CardinalityEnum.OneToOne, CardinalityEnum.OneToMany };
        }
    }
}
