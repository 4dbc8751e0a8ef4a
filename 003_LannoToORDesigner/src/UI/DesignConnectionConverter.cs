/*
 * Presents a model element's DesignConnection in the property grid. A Guid value converts to the
 * connection of the DataContext found for context.Instance, and conversion to string shows that
 * connection's ToString text. GetProperties takes the connection's descriptors and keeps
 * ConnectionString and ApplicationSettings, plus SettingsPropertyName only when
 * ApplicationSettings is true, in that order.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.ComponentModel.Design;

using Microsoft.VisualStudio.Modeling;
#region Temp
using System.Windows.Forms;

#endregion

namespace LannoTo.ORDesigner.UI
{
    /// <summary>
    /// This class will provide a custom UI and cariboo sorting for the properties on a Connection String.
    /// It only applies to DesignConnection not the base class ADO.NET connection string
    /// </summary>

    internal class DesignConnectionConverter : TypeConverter
    {
        /// <summary>
        /// Each array names the kept properties and their display order; a name absent from the
        /// descriptor collection is skipped.
        /// </summary>
        static readonly string[] sortArrayWithAppSettings = { "ConnectionString", "ApplicationSettings", "SettingsPropertyName" };
        static readonly string[] sortArrayWithoutAppSettings = { "ConnectionString", "ApplicationSettings"};

        #region Properties
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(Guid) || base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
        }
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // The Guid itself is not used; the connection comes from the DataContext that
            // DiagramUtils finds for context.Instance, which must be a ModelElement.
            if (context != null && value!=null && value.GetType() == typeof(Guid))
            {
                DataContext dc = DiagramUtils.GetDataContext((ModelElement)context.Instance);
                return dc.DesignConnection;
            }
            return base.ConvertFrom(context, culture, value);
        }
        
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // Any non-null value with a string destination shows the context's connection text,
            // not the value's own.
            if (context != null && value!=null && destinationType == typeof(string))
            {
                DataContext dc = DiagramUtils.GetDataContext((ModelElement)context.Instance);
                return dc.DesignConnection.ToString();
            }


            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {

            // The element whose connection is shown comes from context.Instance, so there is
            // nothing to describe without a context.
            if (context == null) return null;

            // Just one connection per window now...
            DataContext dc = DiagramUtils.GetDataContext((ModelElement)context.Instance);

            DesignConnection DC = dc.DesignConnection;

            PropertyDescriptorCollection ret = null;

            // The connection's own custom descriptor supplies the property set when it implements
            // one, and that set is then filtered.
            if (DC is ICustomTypeDescriptor)
            {
                ret = (DC as ICustomTypeDescriptor).GetProperties(attributes);
            }
            else
            {
                ret = TypeDescriptor.GetProperties(DC, attributes);
            }

            if (ret == null || typeof(DesignConnection).IsAssignableFrom(DC.GetType()) == false)
            {// just asking for "designconnection" not every conection..
                return ret;
            }
            PropertyDescriptorCollection New = new PropertyDescriptorCollection(null);

            // put these in the correct order...

            string[] sortArray = null;

            // For example, with ApplicationSettings false the sort array has two names, so
            // SettingsPropertyName is dropped and the grid shows two rows.
            if (DC.ApplicationSettings == true)
                sortArray = sortArrayWithAppSettings;
            else
                sortArray = sortArrayWithoutAppSettings;

            for (int i = 0; i < sortArray.Length; i++)
            {
                if (sortArray[i] != null && ret[sortArray[i]] != null)
                    New.Add(ret[sortArray[i]]);
            }
            // Sorting by the same array keeps the listed order instead of an alphabetical one.
            return New.Sort(sortArray);
        }
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            // Returning true lets the grid expand the connection and call GetProperties.
            return true;
        }
        #endregion
    }
}
