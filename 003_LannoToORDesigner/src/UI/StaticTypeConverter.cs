/*
 * A type converter that gives the same fixed text for every value when converting to string; other
 * target types go to the base converter.
 */
namespace LannoTo.ORDesigner.UI
{
    using Microsoft.VisualStudio.Modeling.Diagrams;
    using System;
    using System.ComponentModel;
    using System.Globalization;

    internal class StaticTypeConverter : TypeConverter
    {
        /// <summary>
        /// Set once in the constructor and returned unchanged, null included.
        /// </summary>
        private readonly string _staticType;

        internal StaticTypeConverter(string staticType)
        {
            this._staticType = staticType;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                return this._staticType;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
