using System;
using System.Diagnostics.CodeAnalysis;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.VisualStudio.Data.Core;
using LannoTo.VSDesigner.Common;
using StringUtil = LannoTo.ORDesigner.Common.StringUtil;

namespace LannoTo.VSDesigner.Data {
    /// <summary>
    /// This class is a strongly-typed wrapper on connection strings.  It's important to use
    /// this class in place of a string to ensure that we only work with consistent properly
    /// formatted connection strings in code.  Without using this wrapper class, we have to
    /// explicitly compare connection strings for equivalence in many places.
    /// </summary>
    internal class ConnectionString : ICloneable {
        private IVsDataConnectionProperties connPropertiesSvc;
        private IVsDataConnectionEquivalencyComparer equivalencyComparer;
        /// <summary>
        /// holds the providerName that's specified in root provider's node in Server Explorer
        /// e.g. SqlClient, OleDb, Odbc, Oracle
        /// </summary>
        protected string providerName;

        /// <summary>
        /// Public constructor.
        /// </summary>
        /// <param name="providerName">The provider name to use as back ground for parsing this string.</param>
        /// <param name="connectionString">The connection string to use.</param>
        public ConnectionString(string providerName, string connectionString) {
            if (StringUtil.EmptyOrSpace(providerName)) {
                // Whitespace-only names are rejected too, though the exception type says null.
                throw new ArgumentNullException("providerName");
            }

            this.providerName = providerName;
            Guid dataSourceGuid = ProviderManager.GetVsDataSource(this.providerName, connectionString, false);
            IVsDataProvider provider = ProviderManager.GetVsProvider(this.providerName, connectionString, false);

            // this.connPropertiesSvc might be null if the data source doesn't support IVsDataConnectionProperties service
            this.connPropertiesSvc = provider.TryCreateObject<IVsDataConnectionProperties>(dataSourceGuid);
            // Construction fails outright without the properties service, so every instance has a
            // non-null connPropertiesSvc.
            if (this.connPropertiesSvc == null)
                throw new InternalException("Could not get connection properties service");
            // this.equivalencyComparer might be null, if the data source doesn't support IVsDataConnectionEquivalencyComparer service
            this.equivalencyComparer = provider.TryCreateObject<IVsDataConnectionEquivalencyComparer>(dataSourceGuid);

            // Null is parsed as empty, giving an instance for which IsEmpty is true.
            if (connectionString == null)
                connectionString = String.Empty;
            this.connPropertiesSvc.Parse(connectionString);
        }

        /// <summary>
        /// This function is part of ICloneable implementation that returns a deep copy of the current instance.
        /// </summary>
        /// <returns>A cloned copy of the current connection string object.</returns>
        public object Clone() {
            // Round-trips through the provider's full string, so the copy shares no properties
            // object with the original.
            return new ConnectionString(this.providerName, this.connPropertiesSvc.ToString());
        }

        /// <summary>
        /// This function compares that 2 connection strings has the same provider name and 
        /// are equivalent.
        /// </summary>
        /// <param name="c2">The passed in connection string object.</param>
        /// <returns>True if equivalent; false otherwise.</returns>
        public bool Equivalent(ConnectionString c2) {
            if (c2 == null) {
                return false;
            }
            // Different providers never compare equivalent, whatever the strings say.
            if (!StringUtil.EqualValue(this.providerName, c2.providerName)) {
                return false;
            }
            if (this.equivalencyComparer != null) {
                return this.equivalencyComparer.AreEquivalent(this.connPropertiesSvc.ToString(), c2.connPropertiesSvc.ToString());
            } else {
                // Without a provider comparer, only the formatted strings are compared, so
                // differing key order or spelling counts as different.
                return StringUtil.EqualValue(this.connPropertiesSvc.ToString(), c2.connPropertiesSvc.ToString());
            }
        }

        /// <summary>
        /// This function checks whether the current instance is an empty instance.
        /// </summary>
        /// <returns>True if empty; false otherwise.</returns>
        public bool IsEmpty() {
            return StringUtil.EmptyOrSpace(this.connPropertiesSvc.ToString());
        }

        /// <summary>
        /// A method that returns the full connection string with unsanitized, sensitive data.
        /// Should only be used with sensitive data (e.g. actual connection management related).
        /// </summary>
        public string ToFullString() {
            return this.connPropertiesSvc.ToString();
        }

        /// <summary>
        /// A method that returns a sanitized version of the connection string.  Call this
        /// in all external communications (e.g. UI) to avoid privacy issues.
        /// </summary>
        public override string ToString() {
            return this.connPropertiesSvc.ToSafeString();
        }

        /// <summary>
        /// This attribute returns true if the connection string contains sensitive data (e.g.
        /// password).
        /// </summary>
        public bool ContainsSensitiveData {
            get {
                string safeConnectionString = this.connPropertiesSvc.ToSafeString().Trim();
                string connectionString = this.connPropertiesSvc.ToString().Trim();

                // Relies on the safe form dropping text: a shorter safe string means something was
                // removed.
                return safeConnectionString.Length < connectionString.Length;
            }
        }

        /// <summary>
        /// Indexer to retrieve the value of the given name; returns null if not found.
        /// </summary>
        public object this[string key] {
            get {
                if (this.connPropertiesSvc.ContainsKey(key)) {
                    // Missing keys give null instead of letting the provider's indexer decide.
                    return this.connPropertiesSvc[key];
                }
                else
                    return null;
            }
        }

        /// <summary>
        /// This attribute returns the provider name that's getting used.
        /// </summary>
        public string ProviderName {
            get {
                return this.providerName;
            }
        }
    }
}
