// Stand-in for the DSL Tools design-surface domain model (Microsoft.VisualStudio.Modeling.Diagrams
// CoreDesignSurfaceDomainModel, PresentationViewsSubject, ParentShapeContainsNestedChildShapes, copy/delete closures):
// registers the shape classes and the two relationships that tie shapes to model elements and to their parents.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.VisualStudio.Modeling.Diagrams
{
    /// <summary>
    /// Registers the shape classes and the two relationships with the store, creates only
    /// ElementListCompartment elements and the two link types, and gives copy and delete walks
    /// filters that skip or follow the presentation link. The real design-surface domain model also
    /// registers further classes and relationships, among them LinkConnectsToNode and
    /// ParentShapeHasRelativeChildShapes, which this stub leaves out.
    /// </summary>
    [DomainObjectId("9321e0d2-d2d5-4dd5-b2f9-a1f83b9fee00")]
    public class CoreDesignSurfaceDomainModel : DomainModel
    {
        public static readonly Guid DomainModelId = new Guid("9321e0d2-d2d5-4dd5-b2f9-a1f83b9fee00");

        public CoreDesignSurfaceDomainModel(Store store)
            : base(store, DomainModelId)
        {
        }

        protected internal override Type[] GetGeneratedDomainModelTypes()
        {
            return new Type[]
            {
                typeof(PresentationElement), typeof(ShapeElement), typeof(NodeShape), typeof(SwimlaneShape), typeof(LinkShape),
                typeof(BinaryLinkShape), typeof(Diagram), typeof(CompartmentShape), typeof(Compartment), typeof(ListCompartment),
                typeof(ElementListCompartment), typeof(PresentationViewsSubject), typeof(ParentShapeContainsNestedChildShapes)
            };
        }

        protected internal override DomainRolePlayerInfo[] GetGeneratedDomainRoles()
        {
            return new DomainRolePlayerInfo[]
            {
                new DomainRolePlayerInfo(typeof(PresentationViewsSubject), "Subject", PresentationViewsSubject.SubjectDomainRoleId),
                new DomainRolePlayerInfo(typeof(PresentationViewsSubject), "Presentation", PresentationViewsSubject.PresentationDomainRoleId),
                new DomainRolePlayerInfo(typeof(ParentShapeContainsNestedChildShapes), "ParentShape", ParentShapeContainsNestedChildShapes.ParentShapeDomainRoleId),
                new DomainRolePlayerInfo(typeof(ParentShapeContainsNestedChildShapes), "NestedChildShapes", ParentShapeContainsNestedChildShapes.NestedChildShapesDomainRoleId)
            };
        }

        public override ModelElement CreateElement(Partition partition, Type elementType, PropertyAssignment[] propertyAssignments)
        {
            return elementType == typeof(ElementListCompartment) ? new ElementListCompartment(partition, propertyAssignments) : null;
        }

        public override ElementLink CreateElementLink(Partition partition, Type elementLinkType, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)
        {
            if (elementLinkType == typeof(PresentationViewsSubject))
            {
                return new PresentationViewsSubject(partition, roleAssignments, propertyAssignments);
            }
            if (elementLinkType == typeof(ParentShapeContainsNestedChildShapes))
            {
                return new ParentShapeContainsNestedChildShapes(partition, roleAssignments, propertyAssignments);
            }
            return null;
        }
    }

    /// <summary>Links a model element (subject) to the shapes presenting it; deleting the subject deletes them.</summary>
    [DomainObjectId("9321e0d2-d2d5-4dd5-b2f9-a1f83b9fee10")]
    [DomainRelationship(AllowsDuplicates = false)]
    public sealed class PresentationViewsSubject : ElementLink
    {
        public static readonly Guid DomainClassId = new Guid("9321e0d2-d2d5-4dd5-b2f9-a1f83b9fee10");
        public static readonly Guid SubjectDomainRoleId = new Guid("9321e0d2-d2d5-4dd5-b2f9-a1f83b9fee11");
        public static readonly Guid PresentationDomainRoleId = new Guid("9321e0d2-d2d5-4dd5-b2f9-a1f83b9fee12");

        public PresentationViewsSubject(Partition partition, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)
            : base(partition, roleAssignments, propertyAssignments)
        {
        }

        [DomainRole(DomainRoleOrder.Source, PropertyName = "Presentation", Multiplicity = Multiplicity.ZeroMany)]
        public ModelElement Subject
        {
            get { return DomainRoleInfo.GetRolePlayer(this, SubjectDomainRoleId); }
        }

        [DomainRole(DomainRoleOrder.Target, PropertyName = "Subject", Multiplicity = Multiplicity.ZeroOne, PropagatesDelete = true)]
        public PresentationElement Presentation
        {
            get { return (PresentationElement)DomainRoleInfo.GetRolePlayer(this, PresentationDomainRoleId); }
        }

        public static LinkedElementCollection<PresentationElement> GetPresentation(ModelElement element)
        {
            return new LinkedElementCollection<PresentationElement>(element, SubjectDomainRoleId);
        }

        public static ReadOnlyCollection<PresentationViewsSubject> GetLinksToPresentation(ModelElement subject)
        {
            return DomainRoleInfo.GetElementLinks<PresentationViewsSubject>(subject, SubjectDomainRoleId);
        }
    }

    /// <summary>Embeds child shapes in their parent shape.</summary>
    [DomainObjectId("9321e0d2-d2d5-4dd5-b2f9-a1f83b9fee13")]
    [DomainRelationship(IsEmbedding = true)]
    public sealed class ParentShapeContainsNestedChildShapes : ElementLink
    {
        public static readonly Guid DomainClassId = new Guid("9321e0d2-d2d5-4dd5-b2f9-a1f83b9fee13");
        public static readonly Guid ParentShapeDomainRoleId = new Guid("9321e0d2-d2d5-4dd5-b2f9-a1f83b9fee14");
        public static readonly Guid NestedChildShapesDomainRoleId = new Guid("9321e0d2-d2d5-4dd5-b2f9-a1f83b9fee15");

        public ParentShapeContainsNestedChildShapes(Partition partition, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)
            : base(partition, roleAssignments, propertyAssignments)
        {
        }

        [DomainRole(DomainRoleOrder.Source, PropertyName = "NestedChildShapes", Multiplicity = Multiplicity.ZeroMany)]
        public ShapeElement ParentShape
        {
            get { return (ShapeElement)DomainRoleInfo.GetRolePlayer(this, ParentShapeDomainRoleId); }
        }

        [DomainRole(DomainRoleOrder.Target, PropertyName = "ParentShape", Multiplicity = Multiplicity.ZeroOne)]
        public ShapeElement NestedChildShapes
        {
            get { return (ShapeElement)DomainRoleInfo.GetRolePlayer(this, NestedChildShapesDomainRoleId); }
        }
    }

    /// <summary>Copying model elements copies no shapes: the pasted elements get theirs by view fixup.</summary>
    public class CoreDesignSurfaceCopyClosure : IElementVisitorFilter
    {
        public VisitorFilterResult ShouldVisitRelationship(ElementWalker walker, ModelElement sourceElement, DomainRoleInfo sourceRoleInfo, DomainRelationshipInfo domainRelationshipInfo, ElementLink targetRelationship)
        {
            return targetRelationship is PresentationViewsSubject ? VisitorFilterResult.Never : VisitorFilterResult.DoNotCare;
        }

        public VisitorFilterResult ShouldVisitRolePlayer(ElementWalker walker, ModelElement sourceElement, ElementLink elementLink, DomainRoleInfo targetDomainRole, ModelElement targetRolePlayer)
        {
            return targetRolePlayer is PresentationElement ? VisitorFilterResult.Never : VisitorFilterResult.DoNotCare;
        }
    }

    /// <summary>Deleting model elements takes their shapes with them.</summary>
    public class CoreDesignSurfaceDeleteClosure : IElementVisitorFilter
    {
        public VisitorFilterResult ShouldVisitRelationship(ElementWalker walker, ModelElement sourceElement, DomainRoleInfo sourceRoleInfo, DomainRelationshipInfo domainRelationshipInfo, ElementLink targetRelationship)
        {
            return targetRelationship is PresentationViewsSubject ? VisitorFilterResult.Yes : VisitorFilterResult.DoNotCare;
        }

        public VisitorFilterResult ShouldVisitRolePlayer(ElementWalker walker, ModelElement sourceElement, ElementLink elementLink, DomainRoleInfo targetDomainRole, ModelElement targetRolePlayer)
        {
            return targetRolePlayer is PresentationElement ? VisitorFilterResult.Yes : VisitorFilterResult.DoNotCare;
        }
    }
}
