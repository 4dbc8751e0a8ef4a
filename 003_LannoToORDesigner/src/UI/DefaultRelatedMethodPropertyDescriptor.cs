/*
 * A property-grid entry that carries only a related method type: it reports no value, ignores
 * writes, and is editable only for a data class whose behavior can be configured.
 */
#pragma warning disable 1591 // warning CS1591: Missing XML comment for publicly visible type or member

namespace LannoTo.ORDesigner.UI
{
	using System;
	using System.Diagnostics.CodeAnalysis;
	using System.ComponentModel;
	using System.Drawing.Design;
	using Microsoft.VisualStudio.Modeling.Diagrams;
	using Microsoft.VisualStudio.Modeling;

	/// <summary>
	/// Designer supporting members
	/// </summary>
	internal class DefaultRelatedMethodPropertyDescriptor : NamedElementPropertyDescriptor
	{
	    /// <summary>
	    /// Fixed at construction; DefaultRelatedMethodEditor reads it through RMType when it sets
	    /// the default.
	    /// </summary>
	    readonly RelatedMethodType _rmType;
	    public DefaultRelatedMethodPropertyDescriptor(NamedElement element, RelatedMethodType rmType, Attribute[] attributes):base(element, attributes)
        {
            _rmType = rmType;
        }
		public override Object GetValue(Object component)
		{
            return null;
		}
		public override void SetValue(Object component, Object value)
		{
		}
		public override bool IsReadOnly
		{
			get
			{
                var dataClass = Element as DataClass;
                // Read-only when the element is not a DataClass (any other NamedElement), or when
                // CanBehaviorBeConfigured returns false.
                return dataClass == null || !dataClass.CanBehaviorBeConfigured();
			}
		}
	    public RelatedMethodType RMType
	    {
	        get { return _rmType; }
	    }
	}
}

#pragma warning restore 1591 // warning CS1591: Missing XML comment for publicly visible type or member
