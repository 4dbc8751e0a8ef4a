/*
 * Static helpers for the OR designer's DSL store and diagram. They map between model elements,
 * their shapes and compartments, and the DataClass or DataContext that owns them. They also create
 * domain elements by type or by domain class id, scroll shapes into view, and add a property
 * inside a transaction. Many lookups go through the element's Store, so any element in the same
 * store leads to the same DataContext and, from there, to the diagram that shows it.
 * CurrentDiagram and CurrentDataContext start instead from the active document view that the
 * monitor-selection service supplies.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using System.Linq;

namespace LannoTo.ORDesigner
{
    using System.Diagnostics;
    using LannoTo.ORDesigner.Resources;
    using Microsoft.VisualStudio.Modeling;
    using Microsoft.VisualStudio.Modeling.Diagrams;
    using Microsoft.VisualStudio.Modeling.Shell;


    class DiagramUtils
    {
        /// <summary>
        /// Writes one entry to the Trace listeners: a banner with the current local time, the
        /// exception's message, stack trace and source, and a blank separator line. Flush pushes
        /// the entry out at once so it is not left in a listener buffer. Inner exceptions are not
        /// written.
        /// </summary>
        internal static void LogError(Exception exception)
        {
            Trace.WriteLine("=========" + System.DateTime.Now + "=========");
            Trace.WriteLine(exception.Message);
            Trace.WriteLine(exception.StackTrace);
            Trace.WriteLine(exception.Source);
            Trace.WriteLine(string.Empty);
            Trace.Flush();
        }

        /// <summary>
        /// Wraps one shape in a one-element array for the collection overload; a null shape does
        /// nothing.
        /// </summary>
        internal static void EnsureVisible(Diagram diagram, ShapeElement element)
        {
            if (element != null)
            {
                DiagramUtils.EnsureVisible(diagram, new ShapeElement[] { element });
            }
        }

        /// <summary>
        /// Scrolls the main client view so the given shapes are visible. Only an ORDesignerDiagram
        /// that has both a SelectionManager and a MainDiagramClientView is handled; any other
        /// diagram, or a missing manager or view, makes this a silent no-op.
        /// </summary>
        internal static void EnsureVisible(Diagram diagram, ICollection<ShapeElement> elements)
        {
            if ((diagram != null) && (diagram is ORDesignerDiagram))
            {
                ORDesignerDiagram orDesignerDiagram = diagram as ORDesignerDiagram;
                if ((orDesignerDiagram.SelectionManager != null) && (orDesignerDiagram.SelectionManager.MainDiagramClientView != null))
                {
                    orDesignerDiagram.SelectionManager.MainDiagramClientView.EnsureVisible(elements);
                }
            }
        }

        /// <summary>
        /// This assumes a single, and only a single, designer diagram.
        /// </summary>
        public static ORDesignerDiagram GetDiagram(ModelElement element)
        {
            // The argument is replaced by the store's first DataContext, so the diagram is found
            // from the data context's shapes rather than from the passed element's own shapes.
            element = GetDataContext(element);


            if (element != null )
            {
                // Takes the data context's presentation elements, keeps those placed on a diagram,
                // and returns the diagram of the first one converted with as; with no such shape
                // the result is null.
                return (from shape in Microsoft.VisualStudio.Modeling.Diagrams.PresentationViewsSubject.GetPresentation(element).Cast<ShapeElement>()
                        where shape.Diagram != null
                       select (shape.Diagram as ORDesignerDiagram)).FirstOrDefault();  
                        
            }
            return null;
        }

        /// <summary>
        /// Uses the element only to reach its Store, then returns the first DataContext in the
        /// store's element directory, so any element of the same store gives the same result. A
        /// null element, an element without a store, or a store with no DataContext gives null.
        /// </summary>
        internal static DataContext GetDataContext(ModelElement element)
        {
            if ((element == null) || (element.Store == null))
            {
                return null;
            }
            // The false argument leaves out instances of types derived from DataContext.
            IList<DataContext> list = element.Store.ElementDirectory.FindElements<DataContext>(false);

            if (list.Count > 0)
            {
                return list[0];
            }
            return null;
        }

        

        /// <summary>
        /// A compartment is mapped to the shape that holds it; any other shape, and null, is
        /// returned unchanged.
        /// </summary>
        internal static ShapeElement GetTargetShape(ShapeElement element)
        {
            if (element != null)
            {
                if (element is Microsoft.VisualStudio.Modeling.Diagrams.Compartment)
                {
                    return element.ParentShape;
                }
            }
            return element;
        }



        /// <summary>
        /// A MemberProperty maps to its owning DataClass, and a RelatedMethod maps to the container
        /// that RelatedMethod.GetContainer returns; anything else goes through GetContainingShape.
        /// </summary>
        internal static ModelElement GetTopLevelShape(ModelElement element)
        {
            if (element is MemberProperty)
            {
                return ((MemberProperty)element).DataClass;
            }
            if (element is RelatedMethod)
            {
                return RelatedMethod.GetContainer(element as RelatedMethod);
            }
            return GetContainingShape(element);
        }

        /// <summary>
        /// An AssociationProperty resolves to its ReverseAssociation when one is set, and otherwise
        /// to its ForwardAssociation, which may itself be null. A DesignConnection resolves to its
        /// DataContext, and every other element, including null, passes through unchanged.
        /// </summary>
        internal static ModelElement GetContainingShape(ModelElement element)
        {
            if (element is AssociationProperty)
            {
                AssociationProperty prop = element as AssociationProperty;
                if (prop.ReverseAssociation != null)
                {
                    return prop.ReverseAssociation;
                }
                return prop.ForwardAssociation;
            }
            if (element is DesignConnection)
            {
                element = ((DesignConnection)element).DataContext;
            }
            return element;
        }

        /// <summary>
        /// The element serves only to reach the store's domain data directory; the property is
        /// looked up purely by the Guid, which this method reads but does not change. A null
        /// element gives null.
        /// </summary>
        internal static DomainPropertyInfo GetPropertyInfo(ModelElement element, ref Guid propertyGuid)
        {
            if (element == null)
            {
                return null;
            }
            return element.Store.DomainDataDirectory.GetDomainProperty(propertyGuid);
        }

        /// <summary>
        /// Returns the DataClass behind a DataClass, its ClassShape, a list compartment or a
        /// MemberProperty. For a compartment the parent shape's model element is used, and null
        /// comes back if that is not a DataClass. Any other element, and null, gives null.
        /// </summary>
        internal static DataClass GetDataClass(ModelElement element)
        {
            if (element != null)
            {
                if (element is DataClass)
                {
                    return (DataClass)element;
                }
                if (element is ClassShape)
                {
                    ClassShape shape = (ClassShape)element;
                    return shape.ModelElement;
                }
                if (element is ElementListCompartment)
                {
                    ElementListCompartment compartment = (ElementListCompartment)element;
                    ShapeElement parentShape = compartment.ParentShape;

                    return parentShape.ModelElement as DataClass;
                }
                if (element is MemberProperty)
                {
                    MemberProperty property = (MemberProperty)element;
                    return property.DataClass;
                }
            }
            return null;
        }

        /// <summary>
        /// Does nothing unless the class belongs to a DataContext that has a ModelBuilder. The new
        /// empty property is added and, when a diagram is given, selected as the class's last
        /// property, both inside one transaction so they form a single undoable step.
        /// </summary>
        internal static void AddAndSelectNewProperty(DataClass dataClass, ORDesignerDiagram diagram)
        {
            if ((dataClass != null) && (dataClass.DataContext != null) && dataClass.DataContext.ModelBuilder != null)
            {

                    string str = ResourceStrings.Trans_AddProperty;
                    using (Transaction transaction = dataClass.Store.TransactionManager.BeginTransaction(str))
                    {
                        ModelBuilder.AddEmptyDataProperty(dataClass);
                        if (diagram != null )
                        {
                            diagram.SelectionManager.SelectLastClassProperty(dataClass, true);
                        }
                        // Commit is reached only if both steps succeed; if either throws,
                        // disposing the uncommitted transaction rolls the change back.
                        transaction.Commit();
                    }

            }
        }

        /// <summary>
        /// A MemberProperty needs the diagram to find the shape of its owning DataClass, so without
        /// a diagram it gives null. A compartment resolves through its parent shape, while a
        /// DataClass itself and any other element give null.
        /// </summary>
        internal static ClassShape GetClassShape(ModelElement element, ORDesignerDiagram diagram)
        {
            if (element == null)
            {
                return null;
            }
            if (element is ClassShape)
            {
                return (ClassShape)element;
            }
            if (element is ElementListCompartment)
            {
                ElementListCompartment compartment = (ElementListCompartment)element;
                return compartment.ParentShape as ClassShape;
            }
            if (element is MemberProperty)
            {
                MemberProperty property = (MemberProperty)element;
                if (diagram == null)
                {
                    return null;
                }
                return (diagram.FindShape(property.DataClass) as ClassShape);
            }
            return null;
        }

        /// <summary>
        /// True when the association links exactly the two classes of the inheritance, in either
        /// direction. With base A and derived B, an association with Parent B and Child A counts,
        /// and so does Parent A with Child B; one that links A to a third class does not. A null
        /// argument gives false.
        /// </summary>
        internal static bool IsSimilarLink(Inheritance inheritance, Association association)
        {
            if ((inheritance == null) || (association == null))
            {
                return false;
            }
            DataClass baseClass = inheritance.BaseClass;
            DataClass derivedClasses = inheritance.DerivedClasses;
            return ((((association.Parent == baseClass) && (association.Child == derivedClasses)) || ((association.Parent == derivedClasses) && (association.Child == baseClass))));
        }

        /// <summary>
        /// The four listed types are constructed directly; any other type is created through
        /// Activator with the partition as its only constructor argument. A null type, any
        /// exception during construction, or a result that is not a ModelElement gives null.
        /// </summary>
        internal static ModelElement CreateClass(Partition partition, Type classType)
        {
            try
            {
                if (classType == null)
                {
                    return null;
                }
                if (classType == typeof(MemberProperty))
                {
                    return new MemberProperty(partition);
                }
                if (classType == typeof(MethodParameter))
                {
                    return new MethodParameter(partition);
                }
                if (classType == typeof(DataClass))
                {
                    return new DataClass(partition);
                }
              
                if (classType == typeof(StoredProcedure))
                {
                    return new StoredProcedure(partition);
                }
                return (Activator.CreateInstance(classType, new object[] { partition }) as ModelElement);
            }
            catch (Exception)
            {
                return null;
            }
        }


 
        /// <summary>
        /// Resolves a domain class id to its implementation type and creates an instance of it.
        /// When baseClass is given, the type must be assignable to it: asking for a MemberProperty
        /// base with a DataClass id gives null instead of a DataClass. An unknown id also gives
        /// null.
        /// </summary>
        internal static ModelElement CreateClass(Partition partition, ref Guid classId, Type baseClass)
        {
            DomainClassInfo domainClass = partition.Store.DomainDataDirectory.GetDomainClass(classId);
            if (domainClass == null)
            {
                return null;
            }
            Type implementationClass = domainClass.ImplementationClass;
            if ((baseClass != null) && !baseClass.IsAssignableFrom(implementationClass))
            {
                return null;
            }
            return CreateClass(partition, implementationClass);
        }

        /// <summary>
        /// Null when the element is null, has no presentation, or its first presentation element is
        /// not a ShapeElement.
        /// </summary>
        internal static ShapeElement GetDiagramObject(ModelElement element)
        {
            if (element != null)
            {
                global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<PresentationElement> presentation = PresentationViewsSubject.GetPresentation(element);
                if (presentation.Count > 0)
                {
                    return (presentation[0] as ShapeElement);
                }
            }
            return null;
        }

        internal static ORDesignerDiagram CurrentDiagram
        {
            get
            {
                // Both casts are direct, so the active document view must be a
                // SingleDiagramDocView whose diagram is an ORDesignerDiagram; any other view type
                // makes a cast throw.
                global::LannoTo.ORDesigner.Modeling.Shell.SingleDiagramDocView currentDocumentView = (global::LannoTo.ORDesigner.Modeling.Shell.SingleDiagramDocView)Services.GetService<IMonitorSelectionService>().CurrentDocumentView;
                return (ORDesignerDiagram)currentDocumentView.Diagram;
            }
        }

        /// <summary>
        /// The DataContext that the active diagram presents, or null when CurrentDiagram gives
        /// null.
        /// </summary>
        internal static DataContext CurrentDataContext
        {
            get
            {
                ORDesignerDiagram currentDiagram = DiagramUtils.CurrentDiagram;
                if (currentDiagram != null)
                {
                    return currentDiagram.ModelElement;
                }
                return null;
            }
        }
    }
}
