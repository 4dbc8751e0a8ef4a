/*
 * Type converter that shows a DesignConnection as the text that ConnectionStringUtil.ToSafeName
 * produces from its provider and connection string.
 */
namespace LannoTo.ORDesigner {
	using System;
	using System.ComponentModel;
	using System.ComponentModel.Design.Serialization;
	using System.Globalization;
	using LannoTo.ORDesigner.VSDesignerWrap;

	internal class DesignConnectionStringTypeConverter : TypeConverter {

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) {
			return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) {
			// Only a non-empty DesignConnection being edited gets that text; a missing context,
			// another instance type or an empty connection falls back to the base TypeConverter
			// conversion.
			if (destinationType == typeof(string) && context != null && context.Instance != null) {
				DesignConnection dc = context.Instance as DesignConnection;
				if (dc != null && !dc.IsEmpty)
				{
					return ConnectionStringUtil.ToSafeName(dc.Provider, dc.ConnectionString).ToString();
				}
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}

	}

}
