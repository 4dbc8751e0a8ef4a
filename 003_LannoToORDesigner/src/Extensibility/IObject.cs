/*
 * Base contract of every model object: name, class id, element type, deletion, and property access
 * by Guid or by name. ModelElementType lists the element kinds.
 */
using System;

namespace LannoTo.ORDesigner.Extensibility
{
    public interface IObject
    {
        void Delete();
        object GetProperty(Guid propertyId);
        object GetPropertyBag(string propertyName);
        void SetProperty(Guid propertyId, object value);
        void SetPropertyBag(string propertyName, object value);

        Guid ClassId {
            get;
        }

        /// <summary>
        /// Obtains the name of the object.
        /// </summary>
        string Name {
            get;
        }
        ModelElementType ElementType {
            get;
        }
    }
}

namespace LannoTo.ORDesigner
{
    /// <summary>
    /// Values run from 0 upward in declaration order, from Association at 0 to RelatedMethod at 10.
    /// </summary>
    public enum ModelElementType
    {
        Association = 0,
        AssociationProperty,
        DataClass,
        DataContext,
        DataContextProperty,
        DesignConnection,
        Document,
        Inheritance,
        MemberProperty,
        MethodParameter,
        RelatedMethod,
    }
}
