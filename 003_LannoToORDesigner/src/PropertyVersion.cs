/*
 * Public enum choosing the Original (0) or Current (1) version of a property value.
 */
namespace LannoTo.ORDesigner
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Diagnostics.CodeAnalysis;
    using Microsoft.VisualStudio.Modeling;
    using Microsoft.VisualStudio.Modeling.Design;
    using Microsoft.VisualStudio.Modeling.Diagrams;
    using Microsoft.VisualStudio.Modeling.Shell;
    
    [CLSCompliant(true)]
    public enum PropertyVersion {
        /// <summary>
        /// The description comes from DomainModelResx; each resource key joins the enum name and
        /// the member name.
        /// </summary>
        [DescriptionResource("LannoTo.ORDesigner.PropertyVersion/Original.Description", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        Original = 0,
        [DescriptionResource("LannoTo.ORDesigner.PropertyVersion/Current.Description", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        Current = 1,
    }
}
