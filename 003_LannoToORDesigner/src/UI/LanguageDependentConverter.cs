using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Globalization;
using LannoTo.ORDesigner.Common;
using LannoTo.ORDesigner.VSDesignerWrap;

namespace LannoTo.ORDesigner.UI {
    /// <summary>
    /// Base type converter for convert string and object
    /// </summary>
    public abstract class LanguageDependentConverter : TypeConverter {
        /// <summary>
        /// Names and values are each cached together with the provider they were built for. A
        /// different provider rebuilds the cache, so switching the project language refreshes the
        /// shown names.
        /// </summary>
        private string[] _namesCache;
        private CodeDomProvider _namesCDP;
        private CodeDomProvider _provider;
        private object[] _valuesCache;
        private CodeDomProvider _valuesCDP;

        /// <summary>
        /// Gets the string representations of the values of the converter.
        /// </summary>
        /// <returns>
        /// The string representations of the values of the converter if the converter allows
        /// a standard set of values, and the array of string representations has the same
        /// number of elements as the returned value from the  GetStandardValues method;
        /// otherwise, null, if the converter is not able to return this array.
        /// </returns>
        /// <param name="context">
        /// An ITypeDescriptorContext that provides a format context.
        /// </param>
        protected abstract string[] GetNames(ITypeDescriptorContext context);

        /// <summary>
        /// Gets the standard values of the converter.
        /// </summary>
        /// <returns>
        /// The values whose string representations are returned by the GetNames method.
        /// </returns>
        /// <param name="context">
        /// A type descriptor through which additional context can be provided.
        /// </param>
        protected abstract object[] GetValues(ITypeDescriptorContext context);

        /// <summary>
        /// Gets compiler instance which is used to generate CLR code.
        /// </summary>

        protected internal CodeDomProvider Provider {
            get {
                // Null is not cached. Outside a project the property returns null and asks again
                // on every access, so a provider is picked up once a project becomes available.
                if (_provider == null && MyProjectUtil.IsInProject) {
                    _provider = GetProvider();
                }
                return _provider;
            }
        }

        /// <summary>
        /// Type converter interface method override
        /// </summary>
        /// <remarks>
        /// Overrides the CanConvertFrom method of TypeConverter.
        /// </remarks>

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) {
            // Only strings get the name lookup. Every other source type goes to the base
            // TypeConverter.
            return (sourceType == typeof (string)) || base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Type converter interface method override
        /// </summary>
        /// <remarks>
        /// Overrides the CanConvertTo method of TypeConverter.
        /// </remarks>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) {
            return (destinationType == typeof (string)) || base.CanConvertTo(context, destinationType);
        }

        /// <summary>
        /// Type converter interface method override
        /// </summary>
        /// <remarks>
        /// Overrides the ConvertFrom method of TypeConverter.
        /// </remarks>

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) {
            try {
                var valueStr = value as string;
                if (valueStr != null) {
                    // Values and names are paired by index, so GetNames must return at least as
                    // many entries as GetValues. Extra names beyond the value count make values[i]
                    // throw.
                    var values = GetValuesInternal(context);
                    var names = GetNamesInternal(context);
                    for (var i = 0; i < names.Length; i++) {
                        // The first matching name wins. With duplicate names, later values can
                        // never be chosen from text.
                        if (StringUtil.EqualValue(names[i], (string) valueStr)) {
                            return values[i];
                        }
                    }
                    // GetStandardValuesExclusive always returns true here, so unmatched text
                    // becomes null unless a subclass allows free entry. In that case the text is
                    // passed through unchanged.
                    return (GetStandardValuesExclusive(context) ? null : value);
                }
                return base.ConvertFrom(context, culture, value);
            }
            catch (Exception ex) {
                // The exception is logged and then rethrown with its original stack, so the
                // property grid still sees the failure.
                DiagramUtils.LogError(ex);
                throw;
            }
        }

        /// <summary>
        /// Type converter interface method override
        /// </summary>
        /// <remarks>
        /// Overrides the ConvertTo method of TypeConverter.
        /// </remarks>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value,
            Type destinationType) {
            try {
                if (destinationType == typeof (string)) {
                    var values = GetValuesInternal(context);
                    var names = GetNamesInternal(context);
                    for (var i = 0; i < values.Length; i++) {
                        // The reference test covers two nulls and identical instances. The static
                        // Equals then compares by value, so a boxed enum or int matches an equal
                        // but distinct box.
                        if (values[i] == value || Equals(values[i], value)) {
                            return names[i];
                        }
                    }
                    // With the exclusive list, a value outside the list shows as an empty string
                    // instead of its raw ToString.
                    return (GetStandardValuesExclusive(context) ? string.Empty : value);
                }
                return base.ConvertTo(context, culture, value, destinationType);
            }
            catch (Exception ex) {
                DiagramUtils.LogError(ex);
                throw;
            }
        }

        internal string[] GetNamesFromTypeConverter(Type type, ITypeDescriptorContext context) {
            if (Provider != null) {
                var converter = Provider.GetConverter(type);
                // GetValuesInternal is cached, so calling it twice costs only one GetValues, as
                // long as the provider stays the same between the calls.
                var names = new System.Collections.Generic.List<string>(GetValuesInternal(context).Length);
                var values = GetValuesInternal(context);
                foreach (var o in values) {
                    // The names come from the language's own converter, so one value can display
                    // differently for each language the provider serves.
                    names.Add(converter.ConvertToString(o));
                }
                return names.ToArray();
            }
            // Without a provider the names fall back to plain ToString. A null value in the list
            // would throw here.
            return GetNamesFromTypeConverterNoProvider(context);
        }

        internal string[] GetNamesFromTypeConverterNoProvider(ITypeDescriptorContext context) {
            var names = new System.Collections.Generic.List<string>(GetValuesInternal(context).Length);
            var values = GetValuesInternal(context);
            foreach (var o in values) {
                names.Add(o.ToString());
            }
            return names.ToArray();
        }

        internal string[] GetNamesInternal(ITypeDescriptorContext context) {
            // The provider is compared by reference. A new provider instance of the same language
            // still triggers a rebuild.
            if (((Provider != _namesCDP) ||
                 (_namesCache == null))) {
                // The cache is replaced only when the provider changes or nothing is cached yet. A
                // null from GetNames is not kept, so it is asked for again next time.
                _namesCache = GetNames(context);
                _namesCDP = Provider;
            }
            return _namesCache;
        }

        /// <summary>
        /// Gets the code DOM provider of the current project's language.
        /// </summary>
        protected virtual CodeDomProvider GetProvider() {
            return DesignUtil.GetCodeDomProvider();
        }

        /// <summary>
        /// Type converter interface method override
        /// </summary>

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context) {
            try {
                return new StandardValuesCollection(GetValuesInternal(context));
            }
            catch (Exception ex) {
                DiagramUtils.LogError(ex);
                throw;
            }
        }

        /// <summary>
        /// Exclusive means the grid offers only the listed values. ConvertFrom and ConvertTo depend
        /// on this for their null and empty-string results.
        /// </summary>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context) {
            return true;
        }

        /// <summary>
        /// Type converter interface method override
        /// </summary>

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context) {
            return true;
        }

        internal object[] GetValuesInternal(ITypeDescriptorContext context) {
            // Same rule as the names cache. Values and names are rebuilt separately, each keyed on
            // the provider it last saw.
            if (((Provider != _valuesCDP) ||
                 (_valuesCache == null))) {
                _valuesCache = GetValues(context);
                _valuesCDP = Provider;
            }
            return _valuesCache;
        }
    }
}
