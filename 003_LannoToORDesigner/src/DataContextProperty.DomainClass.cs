/*
 * Defines the DataContextProperty model element, a Member kept in a modeling store under a fixed
 * domain class id that can be linked to one DataClass through the
 * DataClassReferencesDataContextProperties relationship. Both constructors end in the base
 * constructor with a partition; the store overload passes the store's default partition. The
 * element also reports its default name and its ModelElementType.
 */
namespace LannoTo.ORDesigner
{
    using System;
    using System.Diagnostics;
    using LannoTo.CodeGenerator.Linq;
    using Microsoft.VisualStudio.Modeling;
    using Microsoft.VisualStudio.Modeling.Design;
    using Microsoft.VisualStudio.Modeling.Validation;

    [DescriptionResource("LannoTo.ORDesigner.DataContextProperty.Description", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
    [DisplayNameResource("LannoTo.ORDesigner.DataContextProperty.DisplayName", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
    [DomainObjectId("c2af5117-7e32-4d53-abe3-6910c0d57b9a")]
    [ValidationState(ValidationState.Enabled)]
    internal partial class DataContextProperty : Member, INode
    {
        /// <summary>
        /// Holds the same GUID as the DomainObjectId attribute, written as integer and byte parts.
        /// </summary>
        public static readonly Guid DomainClassId = new Guid(0xC2AF5117, 0x7E32, 0x4D53, 0xAB, 0xE3, 0x69, 0x10, 0xC0, 0xD5, 0x7B, 0x9A);

        /// <summary>
        /// Forwards to the partition constructor with the store's default partition, or with a null
        /// partition when the store is null.
        /// </summary>
        public DataContextProperty(Store store, params PropertyAssignment[] propertyAssignments)
            : this(store != null ? store.DefaultPartition : null, propertyAssignments)
        {
        }

        public DataContextProperty(Partition partition, params PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }

        /// <summary>
        /// Reads the element linked on the far side of this property's role in
        /// DataClassReferencesDataContextProperties; the as-cast gives null when there is no link
        /// or the linked element is not a DataClass.
        /// </summary>
        internal virtual DataClass DataClass
        {
            [DebuggerStepThrough]
            get
            {
                return DomainRoleInfo.GetLinkedElement(this, DataClassReferencesDataContextProperties.DataContextPropertyDomainRoleId) as DataClass;
            }

            [DebuggerStepThrough]
            set
            {
                DomainRoleInfo.SetLinkedElement(this, DataClassReferencesDataContextProperties.DataContextPropertyDomainRoleId, value);
            }
        }

        /// <summary>
        /// Default name will be same as the text attribute shown in the DSL
        /// </summary>
        internal override string defaultName
        {
            // New instances take the fixed name "DataContext" as their default name.
            get { return "DataContext"; }
        }

        public override ModelElementType ElementType
        {
            get { return ModelElementType.DataContextProperty; }
        }
    }

}
