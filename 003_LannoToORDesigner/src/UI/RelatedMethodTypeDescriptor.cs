/*
 * Describes a RelatedMethod to property grids. It takes the base property set and adds a return
 * type property built from the method and RelatedMethod.ReturnTypeAttributes. It also supplies the
 * class name shown for the component and a fixed help keyword.
 */
using System;
using System.ComponentModel;
using LannoTo.ORDesigner.Resources;
using LannoTo.ORDesigner.UI.Diagrams;
using Microsoft.VisualStudio.Modeling;

namespace LannoTo.ORDesigner.UI {
    /// <summary>
    /// Custom TypeDescriptor for RelatedMethod
    /// </summary>
    class RelatedMethodTypeDescriptor : DesignerElementTypeDescriptorBase {
        public RelatedMethodTypeDescriptor(ICustomTypeDescriptor parent, ModelElement instance) : base(parent, instance) { }

        public override PropertyDescriptorCollection GetProperties(Attribute[] attributes) {
            PropertyDescriptorCollection collection = base.GetProperties(attributes);
            RelatedMethod method = this.ModelElement as RelatedMethod;
            // Instances that are not RelatedMethod get the base properties unchanged.
            if (method != null) {            
                ReturnTypePropertyDescriptor returnPropertyDescriptor = new ReturnTypePropertyDescriptor(method,RelatedMethod.ReturnTypeAttributes);
                collection.Add(returnPropertyDescriptor);
            }
            return collection;
        }
        protected override string ClassName {
            get {
                return ResourceStrings.CompClassName_RelatedMethod;
            }
        }
        protected override string HelpKeyword {
            get {
                return "Microsoft.VisualStudio.LinqSQLDesigner.RelatedMethod";
            }
        }
    }
}
