/*
 * Shows a data class's default related method of a given kind as text in the property grid. It
 * gives the backing method's ToString when one is set, and otherwise a resource string. Other
 * target types, other descriptors and elements that are not a DataClass go to the base converter.
 */
namespace LannoTo.ORDesigner.UI
{
    using System;
    using System.ComponentModel;
    using System.Globalization;

    internal class DefaultRelatedMethodConverter : TypeConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return ((destinationType == typeof(string)) || base.CanConvertTo(context, destinationType));
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if ((destinationType == typeof(string)) && (context.PropertyDescriptor is DefaultRelatedMethodPropertyDescriptor))
            {
                DefaultRelatedMethodPropertyDescriptor propertyDescriptor = context.PropertyDescriptor as DefaultRelatedMethodPropertyDescriptor;
                DataClass element = propertyDescriptor.Element as DataClass;
                if (element != null)
                {
                    // RMType on the descriptor picks which kind of related method to look up.
                    RelatedMethod defaultMethod = element.GetDefaultMethod(propertyDescriptor.RMType);
                    if ((defaultMethod != null) && (defaultMethod.BackingMethod != null))
                    {
                        return defaultMethod.BackingMethod.ToString();
                    }
                    // Also returned when a default method exists but has no backing method.
                    return Resources.ResourceStrings.MapEd_RuntimeBehavior;
                }
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
