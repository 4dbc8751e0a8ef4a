/*
 * Lets the property grid show an association connector as a readable list of its key mappings, and
 * hides sub-properties that are not browsable. ConvertTo asks CreateDescriptiveName, which goes
 * from the grid's selected AssociationConnector to its Association and then to
 * ToDescriptiveString. When any step yields null, conversion falls back to the base converter.
 */
namespace LannoTo.ORDesigner.UI
{
    using LannoTo.ORDesigner.Common;
    using Microsoft.VisualStudio.Modeling.Diagrams;
    using System;
    using System.ComponentModel;
    using System.Globalization;

    /// <summary>
    /// This class specifies how an Association should be converted to a string.
    /// </summary>
    internal class AssociationTypeConverter : TypeConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return ((destinationType == typeof(string)) || base.CanConvertTo(context, destinationType));
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            string str;
            // An empty string from ToDescriptiveString is still returned as is; only null falls
            // back to the base converter.
            if ((destinationType == typeof(string)) && ((str = CreateDescriptiveName(context)) != null))
            {
                return str;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        private static string CreateDescriptiveName(ITypeDescriptorContext context)
        {
            AssociationConnector connector;
            Association instance;
            if (((context == null) || (context.Instance == null)) || ((connector = context.Instance as AssociationConnector) == null))
            {
                return null;
            }
            if ((instance = connector.ModelElement) == null)
            {
                return null;
            }
            return ToDescriptiveString(instance);
        }

        /// <summary>
        /// Pairs the i-th FKSource name with the i-th FKTarget name, qualifying them with the
        /// Parent and Child class names. Example: Parent Order, Child Line, FKSource "Id,Code" and
        /// FKTarget "OrderId,Code" give "Order.Id -&gt; Line.OrderId, Order.Code -&gt; Line.Code".
        /// </summary>
        internal static string ToDescriptiveString(Association assoc)
        {
            string result = "";
            string[] inTypeProperties = assoc.FKTarget.Split(new char[] { ',' });
            string[] outTypeProperties = assoc.FKSource.Split(new char[] { ',' });
            // Loops over the pairs both lists hold; surplus entries on either side are left out.
            for (int i = 0; i < outTypeProperties.Length && i < inTypeProperties.Length; i++)
            {
                // Pairs where either side is blank are skipped, while the names that are kept are
                // written untrimmed.
                if (outTypeProperties[i].NotEmptyAfterTrim() && inTypeProperties[i].NotEmptyAfterTrim())
                {
                    result += assoc.Parent.Name + "." + outTypeProperties[i] + " -> " + assoc.Child.Name + "." + inTypeProperties[i] + ", ";
                }
            }
            if (result.Length > 0)
            {
                // Removes the trailing comma and space left by the last pair; with no pairs the
                // result stays empty.
                result = result.Substring(0, result.Length - 2);
            }
            return result;
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            // Keeps only browsable descriptors, so hidden properties do not appear when the value
            // is expanded in the grid.
            PropertyDescriptorCollection properties = base.GetProperties(context, value, attributes);
            PropertyDescriptorCollection newProperties = new PropertyDescriptorCollection(null);
            foreach (PropertyDescriptor pd in properties)
            {
                if (pd.IsBrowsable)
                {
                    newProperties.Add(pd);
                }
            }
            return newProperties;
        }
    }
}
