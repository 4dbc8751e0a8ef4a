/*
 * Supplies explorer nodes for CLR attributes and their parameters, each deriving its label from
 * the wrapped model element. An attribute shows only the part of its name after the last dot. A
 * parameter shows "name = value" when both are non-empty, and otherwise just its name.
 */
using System;
using LannoTo.ORDesigner.Modeling;
using LannoTo.ORDesigner.Modeling.Shell;
using Microsoft.VisualStudio.Modeling;

namespace LannoTo.ORDesigner.UI.Explorer
{
    internal class AttributeTreeNode : ModelElementTreeNode
    {
        internal AttributeTreeNode(ClrAttribute modelElement)
            : base(modelElement)
        {
           
        }

        public new ClrAttribute ModelElement
        {
            get { return (ClrAttribute)base.ModelElement; }
        }

        protected override string ProvideNodeText()
        {
            // For example, "System.Runtime.Serialization.DataMemberAttribute" gives
            // "DataMemberAttribute". A name with no dot, or whose only dot is at position 0, is
            // shown whole.
            int index = ModelElement.Name.LastIndexOf(".");
            return index > 0 ? ModelElement.Name.Substring(index + 1) : ModelElement.Name;
        }
    }

    internal class AttributeParameterTreeNode : ModelElementTreeNode
    {
        private AttributeParameter ModelElement
        {
            get { return (AttributeParameter)base.ModelElement; }
        }

        internal AttributeParameterTreeNode(AttributeParameter modelElement)
            : base(modelElement)
        {

        }

        protected override string ProvideNodeText()
        {
            string name = ModelElement.Name;
            string value = ModelElement.Value;

            // For example, Name "Order" with Value "1" shows "Order = 1". With an empty value,
            // only "Order" is shown.
            return !string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(value)
                       ? string.Format("{0} = {1}", name, value)
                       : name;
        }
    }
}
