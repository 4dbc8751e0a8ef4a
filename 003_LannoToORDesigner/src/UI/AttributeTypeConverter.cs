/*
 * Supplies property-grid display text and the list of visible properties for designer attributes.
 * Member and association property objects show as "(Collection)", and only browsable
 * sub-properties are listed. ToDescriptiveString separately formats an association's key pairs as
 * readable text.
 */
using System;
using System.ComponentModel;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using LannoTo.ORDesigner.Common;


namespace LannoTo.ORDesigner.UI
{
    internal class AttributeTypeConverter : TypeConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            // We only want to convert to strings.
            return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
        }



        /// <summary>
        /// Falls back to the base conversion when the target is not string or when
        /// CreateDescriptiveName returns null, so other cases keep the default text.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                string s = CreateDescriptiveName(context);
                if (s != null)
                {
                    return s;
                }
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>
        /// A missing context or instance returns null, which sends ConvertTo to the base converter.
        /// </summary>
        static string CreateDescriptiveName(ITypeDescriptorContext context)
        {
            if (context == null || context.Instance == null) return null;

            if (context.Instance is MemberProperty || context.Instance is AssociationProperty)
            {
                return "(Collection)";
            }

            return null; // use the default behavior
        }

        /// <summary>
        /// Pairs source and target key names by position, up to the shorter list. Pairs where
        /// either side is blank after trimming are skipped, and names are written untrimmed. For
        /// example, FKSource "Id,Code" and FKTarget "PId", with parent P and child C, give "P.Id
        /// -&gt; C.PId" after the final ", " is cut off. If no pair is valid, the result is an
        /// empty string.
        /// </summary>
        internal static string ToDescriptiveString(Association assoc)
        {
            string desc = "";

            string[] tFields = assoc.FKTarget.Split(new char[] { ',' });
            string[] sFields = assoc.FKSource.Split(new char[] { ',' });

            for (int i = 0; i < sFields.Length && i < tFields.Length; ++i)
            {
                if (StringUtil.NotEmptyAfterTrim(sFields[i]) && StringUtil.NotEmptyAfterTrim(tFields[i]))
                    desc += assoc.Parent.Name + "." + sFields[i] + " -> " + assoc.Child.Name + "." + tFields[i] + ", ";
            }

            if (desc.Length > 0)
            {
                desc = desc.Substring(0, desc.Length - 2);
            }

            return desc;

        }

        /// <summary>
        /// 控制在属性面板要显示的属性
        /// </summary>
        /// <param name="context"></param>
        /// <param name="value"></param>
        /// <param name="attributes"></param>
        /// <returns></returns>
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            // Takes the base descriptors and returns a new collection holding only those whose
            // IsBrowsable is true.
            PropertyDescriptorCollection propertyDescriptorCollection = base.GetProperties(context, value, attributes);

            PropertyDescriptorCollection resultCollection = new PropertyDescriptorCollection(null);
            foreach (PropertyDescriptor item in propertyDescriptorCollection)
            {
                if (item.IsBrowsable) resultCollection.Add(item);
            }

            return resultCollection;
        }
    }
}
