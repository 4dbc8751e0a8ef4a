/*
 * Property-grid descriptor for an association property. Reading returns the element itself.
 * Assigning a bool sets whether the owning association is bidirectional and, when switched off,
 * deletes its child collection property in the same store transaction.
 */
#region

using System;
using System.ComponentModel;
using LannoTo.ORDesigner.Common;
using LannoTo.ORDesigner.Resources;
using Microsoft.VisualStudio.Modeling;

#endregion

namespace LannoTo.ORDesigner.UI
{
	internal class AssociationPropertyPropertyDescriptor : NamedElementPropertyDescriptor
	{
		private Association _assoc;

		public AssociationPropertyPropertyDescriptor(AssociationProperty assocProp, Attribute[] attributes)
            : base(assocProp, attributes)
		{
		}

		public override object GetValue(object component)
		{
			// The component argument is ignored; a non-AssociationProperty element yields null.
			return Element as AssociationProperty;
		}

		public override void SetValue(object component, object value)
		{
            // Non-bool values and a missing association are ignored without error.
            if (Association != null)
            {
                if (value is bool)
                {
                    using (
                        Transaction t =
                            Store.TransactionManager.BeginTransaction(
                                ResourceStrings.Trans_ToggleReverseMemberProperty))
                    {
                        Association.BiDirectional = (bool) value;
                        // If the delete throws, the using block ends without Commit, so the
                        // BiDirectional change is not kept either.
                        if (!(bool) value)
                        {
                            Association.ChildCollectionProperty.Delete();
                        }
                        t.Commit();
                    }
                }
            }
		}

        [Browsable(true)]
        public Association Association
        {
            get
            {
                // Resolved once and then cached, preferring the reverse association; later changes
                // on the element are not picked up.
                if (_assoc == null && Element is AssociationProperty)
                {
                    AssociationProperty prop = Element as AssociationProperty;
                    _assoc = prop.ReverseAssociation ?? prop.ForwardAssociation;
                }
                return _assoc;
            }
        }

        public override PropertyDescriptorCollection GetChildProperties(object instance, Attribute[] filter)
        {
            PropertyDescriptorCollection props = base.GetChildProperties(instance, filter);
            return props;
        }
	}
}
