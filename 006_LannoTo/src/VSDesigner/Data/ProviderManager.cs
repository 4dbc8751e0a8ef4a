/*
 * Maps between ADO.NET provider factories, their invariant names, the types of the objects they
 * create, and the Visual Studio data providers registered for them. Factory lookups read the
 * DbProviderFactories registration table. Visual Studio provider lookups go through the
 * IVsDataProviderManager service, which is fetched again from the package's service provider on
 * every access. A lookup that finds nothing throws InvalidAdoNetProviderException.
 * GetFactoryFromType depends on CreateObject to make a sample object from each factory and compare
 * its exact runtime type.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.VisualStudio.Data.Core;

namespace LannoTo.VSDesigner.Data {
    /// <summary>
    /// Finds ADO.NET provider factories and the Visual Studio data providers that go with them.
    /// </summary>
    internal static class ProviderManager {
        /// <summary>
        /// The kinds of object CreateObject can make; DbParameter also serves as the fallback for
        /// any value not listed here.
        /// </summary>
        internal enum ProviderSupportedClasses {
            DbConnection,
            DbCommand,
            DbCommandBuilder,
            DbConnectionStringBuilder,
            DbDataAdapter,
            DbParameter
        }

        /// <summary>
        /// invariantName is never read. The result can be null, because the DbProviderFactory base
        /// class returns null from CreateCommandBuilder, CreateDataAdapter and similar methods when
        /// a provider does not override them.
        /// </summary>
        public static object CreateObject(DbProviderFactory factory, ProviderSupportedClasses kind, string invariantName) {
            if (factory == null)
                throw new ArgumentNullException("factory");

            switch (kind) {
                case ProviderSupportedClasses.DbConnection:
                    return factory.CreateConnection();
                case ProviderSupportedClasses.DbCommand:
                    return factory.CreateCommand();
                case ProviderSupportedClasses.DbCommandBuilder:
                    return factory.CreateCommandBuilder();
                case ProviderSupportedClasses.DbConnectionStringBuilder:
                    return factory.CreateConnectionStringBuilder();
                case ProviderSupportedClasses.DbDataAdapter:
                    return factory.CreateDataAdapter();
                // Reached for DbParameter and also for any out-of-range value cast to the enum, so
                // such a value yields a parameter rather than an error.
                default:
                    return factory.CreateParameter();
            }
        }

        public static DbProviderFactory GetFactory(string invariantName) {
            try {
                return DbProviderFactories.GetFactory(invariantName);
            }
            catch (ArgumentException e) {
                throw new InvalidAdoNetProviderException(invariantName, e);
            }
        }

        /// <summary>
        /// The registered factory whose objects of the given kind have the given type.
        /// </summary>
        public static DbProviderFactory GetFactoryFromType(Type type, ProviderSupportedClasses kind) {
            // Example: with type SqlConnection and kind DbConnection, each registered factory
            // makes a connection, and the first factory whose connection is exactly SqlConnection
            // is returned; a subclass does not match because the types are compared with ==.
            foreach (DataRow row in DbProviderFactories.GetFactoryClasses().Rows) {
                string invariantName = (string)row["InvariantName"];
                DbProviderFactory factory;
                try {
                    factory = DbProviderFactories.GetFactory(row);
                }
                catch (Exception) {
                    // A registered factory that cannot be loaded is skipped instead of ending the
                    // search.
                    continue;
                }
                object created = CreateObject(factory, kind, invariantName);
                if (created != null && created.GetType() == type)
                    return factory;
            }
            throw new InvalidAdoNetProviderException(type.FullName);
        }

        public static string GetInvariantProviderName(DbProviderFactory factory) {
            foreach (DataRow row in DbProviderFactories.GetFactoryClasses().Rows) {
                // Type.GetType with false returns null rather than throwing when the type cannot
                // be loaded, so such rows never match; factory must not be null, or
                // factory.GetType() throws.
                if (Type.GetType((string)row["AssemblyQualifiedName"], false) == factory.GetType())
                    return (string)row["InvariantName"];
            }
            throw new InvalidAdoNetProviderException(factory.GetType().FullName);
        }

        public static string GetInvariantProviderName(Guid provider) {
            IVsDataProvider vsProvider;
            if (!ProviderManagerService.Providers.TryGetValue(provider, out vsProvider))
                throw new InvalidAdoNetProviderException(provider.ToString("B"));
            return (string)vsProvider.GetProperty("InvariantName");
        }

        /// <summary>
        /// The data source of a connection string: the provider's own (Guid.Empty) for every provider here.
        /// </summary>
        public static Guid GetVsDataSource(string invariantName, string connectionString, bool encrypted) {
            // Called only for its check: it throws when no Visual Studio provider has this
            // invariant name, and otherwise the provider's own data source, Guid.Empty, is
            // returned.
            GetVsProvider(invariantName, connectionString, encrypted);
            return Guid.Empty;
        }

        public static IVsDataProvider GetVsProvider(string invariantName, string connectionString, bool encrypted) {
            foreach (IVsDataProvider provider in ProviderManagerService.Providers.Values) {
                // Matched case-insensitively; if several providers share the name, the first in
                // the dictionary's enumeration order wins.
                if (string.Equals((string)provider.GetProperty("InvariantName"), invariantName, StringComparison.OrdinalIgnoreCase))
                    return provider;
            }
            throw new InvalidAdoNetProviderException(invariantName);
        }

        private static IVsDataProviderManager ProviderManagerService {
            get {
                IVsDataProviderManager manager = VSDesignerPackage.VSDesignerPackage.ServiceProvider.GetService(typeof(IVsDataProviderManager)) as IVsDataProviderManager;
                // A missing service is treated as a designer fault and raised as
                // InternalException, not returned as null.
                if (manager == null)
                    throw new LannoTo.VSDesigner.Common.InternalException("Cannot get IVsDataProviderManager service");
                return manager;
            }
        }
    }
}
