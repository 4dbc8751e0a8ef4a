/*
 * Shows and edits a RelatedMethod's return type in the property grid. Scalar methods hold a type
 * name in ReturnType, while other methods point at a DataClass. ReturnTypeConverter turns that
 * DataClass into display text and offers the entity classes of the method's DataContext as a
 * drop-down. Changing a non-scalar return type looks the new class up by name inside a store
 * transaction, asking the user first unless the current class is an entity class.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using LannoTo.ORDesigner.Common;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using System.Windows.Forms;
using LannoTo.ORDesigner.Resources;
using LannoTo.ORDesigner.VSDesignerWrap;

namespace LannoTo.ORDesigner.UI
{
    #region ReturnType related grid descriptors
    internal class ReturnTypePropertyDescriptor : NamedElementPropertyDescriptor
    {
        /// <summary>
        /// Cached once a converter is chosen; later changes to IsScalar or DataClass don't replace
        /// it.
        /// </summary>
        private TypeConverter _converter;

        public ReturnTypePropertyDescriptor(NamedElement element, Attribute[] attributes)
            : base(element, attributes)
        { }

        /// <summary>
        /// Elements that aren't a RelatedMethod yield null; the DataClass returned for non-scalar
        /// methods is rendered by ReturnTypeConverter.
        /// </summary>
        public override object GetValue(object component)
        {
            RelatedMethod method = this.Element as RelatedMethod;
            if (method == null)
                return null;
            if (method.IsScalar)
                return method.ReturnType;
            else
                return method.DataClass;
        }

        public override void SetValue(object component, object value)
        {
            RelatedMethod method = this.Element as RelatedMethod;
            if (method != null)
            {
                // Leaving this block without Commit rolls the transaction back. So every path that
                // changes nothing leaves the store as it was: a declined prompt, no current
                // DataClass, or no class with that name.
                using (Transaction t = method.Store.TransactionManager.BeginTransaction(ResourceStrings.Trans_SetMethodReturnType))
                {
                    if (method.IsScalar)
                    {
                        // A value that isn't a string is stored as null.
                        method.ReturnType = value as string;
                        t.Commit();
                    }
                    else
                    {
                        if (method.DataClass != null)
                        {
                            // confirm with User whether the changes could discard current method data class. 
                            string confirmString = string.Format(CultureInfo.InvariantCulture, ResourceStrings.RM_ConfirmChangeReturnTypeText,
                                VSProjectUtil.ServerExplorerTitle);
                            // Any answer other than No goes ahead, and a current return type that
                            // is an entity class skips the prompt.
                            if (method.DataClass.IsEntityClass ||    // no warning if it is an entity class
                                DesignUtils.ShowMessageBox(confirmString,
                                ResourceStrings.RM_ConfirmChangeReturnTypeTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation,
                                "Microsoft.VisualStudio.LinqSQLDesigner.ChangeMethodTypeDialog") != DialogResult.No)
                            {
                                DataClass dataClass = null;
                                // The first class in the DataContext whose name matches the
                                // entered text is used; with no match nothing is changed.
                                foreach (DataClass item in method.DataContext.Elements)
                                {
                                    if (StringUtil.EqualValue(item.Name, value as string))
                                    {
                                        dataClass = item;
                                        break;
                                    }
                                }
                                if (dataClass != null)
                                {
                                    method.DataClass = dataClass;
                                    (method.DataClass as DataClass).GenerateID();
                                    t.Commit();
                                }
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// A scalar stored procedure that isn't a function gets a fixed none text, and other scalar
        /// methods get PropertyTypeConverter. A non-scalar method whose DataClass belongs to a
        /// DataContext gets ReturnTypeConverter. In every other case null is returned, and since
        /// null isn't cached, the choice is tried again on the next access.
        /// </summary>
        public override TypeConverter Converter
        {
            get
            {
                if (_converter == null)
                {
                    RelatedMethod method = this.Element as RelatedMethod;
                    if (method != null)
                    {
                        if (method.IsScalar)
                        {
                            if (this.Element is StoredProcedure && !(this.Element as StoredProcedure).IsFunction)
                            {
                                _converter = new StaticTypeConverter(ResourceStrings.RM_ReturnTypeNone);
                            }
                            else
                            {
                                _converter = new PropertyTypeConverter();
                            }
                        }
                        else if (method.DataClass != null && method.DataClass.DataContext != null)
                        {
                            _converter = new ReturnTypeConverter();
                        }
                    }
                }
                return _converter;
            }
        }

        /// <summary>
        /// Read-only exactly in the case that gets the fixed none text in Converter: a scalar
        /// stored procedure that isn't a function.
        /// </summary>
        public override bool IsReadOnly
        {
            get
            {
                bool result = this.Element is StoredProcedure && !(this.Element as StoredProcedure).IsFunction
                    && (this.Element as StoredProcedure).IsScalar;
                return result;
            }
        }
    }

    #endregion

    /// <summary>
    /// converter for the return type of a method
    /// </summary>
    internal class ReturnTypeConverter : TypeConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return (destinationType == typeof(string) || base.CanConvertTo(context, destinationType));
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                DataClass dataClass = value as DataClass;
                if (dataClass != null)
                {
                    if (dataClass.IsEntityClass)
                    {
                        return dataClass.Name;
                    }
                    else
                    {
                        return ResourceStrings.RM_ReturnTypeAutoGenerated;
                    }
                }
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>
        /// Lists only entity classes; returns null when the instance isn't a RelatedMethod or has
        /// no DataContext.
        /// </summary>
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            RelatedMethod method = context.Instance as RelatedMethod;
            if (method == null || method.DataContext == null)
                return null;
            List<DataClass> arr = new List<DataClass>();
            foreach (DataClass db in method.DataContext.Elements)
            {
                if (db.IsEntityClass)
                    arr.Add(db);
            }
            return new TypeConverter.StandardValuesCollection(arr);
        }

        /// <summary>
        /// Exclusive, so the grid offers only the listed entity classes rather than free text.
        /// </summary>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }
    }
}
