/*
 * Supplies the hand-written rule classes and the diagram view type that
 * ORDesignerDomainModel.GetCustomDomainModelTypes appends after the base list, so the domain model
 * also reports types that its generated lists do not name.
 */
using System;

namespace LannoTo.ORDesigner
{
    public partial class ORDesignerDomainModel
    {
        /// <summary>
        /// A new custom rule class is reported only once it is listed here. Entries are appended as
        /// they are, in array order, and nothing removes duplicates.
        /// </summary>
        internal static Type[] customTypes = new Type[]
        {
            typeof(AddMethodHelper.RelatedMethodAddedRule),
            typeof(AutoArrangeHelper.ShapeAddedToDiagramRule),
            typeof(RelatedMethod.RelatedMethodDeletingRule),
            typeof(RelatedMethod.RelatedMethodDeletedRule),
            typeof(MemberProperty.MemberPropertyDeletingRule),
            typeof(MemberProperty.MemberPropertyDeleteRule),
            typeof(MemberProperty.MemberPropertyAddRule),
            typeof(ClassShape.ClassShapeAddRule),
            typeof(SelectionHelper.MemberPropertyDeletingRule),
			typeof(ORDesignerDiagramView),
            typeof(LannoTo.ORDesigner.Common.PropertyChangeNotificationUtil.PropertyChangedRule),

            typeof(Inheritance.InheritanceDeletingRule),
            typeof(Inheritance.InheritanceDeletedRule),
			typeof(LannoTo.ORDesigner.ORClipboard.PasteHelper.AssociationAddRule),
			typeof(Association.AssociationDeleteRule),
		};
    }
}
