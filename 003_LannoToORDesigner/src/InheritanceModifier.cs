/*
 * Public enumeration of inheritance modifiers for generated members. Each value's description is
 * read from the DomainModelResx resource through its DescriptionResource attribute.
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
    public enum InheritanceModifier {
        [DescriptionResource("LannoTo.ORDesigner.InheritanceModifier/None.Description", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        None = 0,
        [DescriptionResource("LannoTo.ORDesigner.InheritanceModifier/Abstract.Description", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        Abstract = 1,
        /// <summary>
        /// Numeric values do not follow declaration order: Virtual is 3 and Override is 2, so the
        /// stored numbers, not the positions, define the meaning.
        /// </summary>
        [DescriptionResource("LannoTo.ORDesigner.InheritanceModifier/Virtual.Description", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        Virtual = 3,
        [DescriptionResource("LannoTo.ORDesigner.InheritanceModifier/Override.Description", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        Override = 2,
        [DescriptionResource("LannoTo.ORDesigner.InheritanceModifier/Sealed.Description", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        Sealed = 4,
        [DescriptionResource("LannoTo.ORDesigner.InheritanceModifier/New.Description", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        New = 5,
        /// <summary>
        /// NewVirtual is 6, a value of its own rather than New (5) combined with Virtual (3), which
        /// would give 7, because the enum is not marked Flags.
        /// </summary>
        [DescriptionResource("LannoTo.ORDesigner.InheritanceModifier/NewVirtual.Description", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        NewVirtual = 6,
    }
}
