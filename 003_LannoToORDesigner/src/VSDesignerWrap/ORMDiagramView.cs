/*
 * Creates schema-reading and provider-information objects for a design-time connection string and
 * provider name. The static SchemaServerUtil forwards each call to a DefaultSchemaServerUtil held
 * in a static field. The string-based calls first wrap the connection string and provider in a
 * ConfigurationContext built with the global service provider. SQL Server providers get an
 * MsSchemaServer created by name from the MsSqlSchema assembly, and every other provider is
 * refused with NotSupportedException.
 */
using System;
using LannoTo.ORDesigner.Modeling.Diagrams;
using System.Security.Permissions;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using LannoTo.ORDesigner.Modeling.Shell;

namespace LannoTo.ORDesigner.VSDesignerWrap
{
    internal static class SchemaServerUtil
    {
        /// <summary>
        /// Assigned once at type initialization; all three static methods forward to it.
        /// </summary>
        private static ISchemaServerUtil I = new DefaultSchemaServerUtil();

        public static LannoTo.VSDesigner.Data.IManagedProviderInfo CreateIManagedProviderInfo(string DesigntimeConnectionString, string Provider)
        {
            return I.CreateIManagedProviderInfo(DesigntimeConnectionString, Provider);
        }

        public static LannoTo.VSDesigner.Data.Schema.IDBSchemaServer CreateMetadata(string DesigntimeConnectionString, string Provider)
        {
            return I.CreateMetadata(DesigntimeConnectionString, Provider);
        }

        internal static LannoTo.VSDesigner.Data.Schema.IDBSchemaServer CreateMetadata(LannoTo.VSDesigner.Data.ConfigurationContext c, string provider)
        {
            return I.CreateMetadata(c, provider);
        }
    }
}


namespace LannoTo.ORDesigner.VSDesignerWrap
{
    using global::System;
    using global::System.Diagnostics;
    using global::System.Globalization;
    using global::System.Runtime.Versioning;
    using global::LannoTo.ORDesigner.MsSqlSchema;
    using global::LannoTo.ORDesigner.Resources;
    using global::LannoTo.VSDesigner.Data;
    using global::LannoTo.VSDesigner.Data.Schema;
    using global::System.Reflection;
    using VSDesigner.Data;

    internal class DefaultSchemaServerUtil : ISchemaServerUtil
    {
        public IManagedProviderInfo CreateIManagedProviderInfo(string DesigntimeConnectionString, string Provider)
        {
            // The context uses the global service provider and a false flag, the same arguments
            // the string overload of CreateMetadata passes.
            ConfigurationContext context = new ConfigurationContext( DesigntimeConnectionString,Provider, Services.ServiceProvider, false);
            IManagedProviderInfo info = new ManagedProvider(context);
            return info;
        }

        public IDBSchemaServer CreateMetadata(LannoTo.VSDesigner.Data.ConfigurationContext context, string Provider)
        {
            try
            {
                ConfigurationContext c = context;
                // The case label matches only this exact, case-sensitive name; any other name goes
                // to the default branch, where ConnectionStringUtil.IsProviderSqlServer decides.
                switch (Provider)
                {
                    case "System.Data.SqlClient":
                        // Creates the schema server type by name through reflection from the
                        // MsSqlSchema assembly, passing the context to a public instance
                        // constructor.
                        return (IDBSchemaServer) Assemblies.MsSqlSchema.CreateInstance( "LannoTo.ORDesigner.MsSqlSchema.MsSchemaServer",false,BindingFlags.CreateInstance |BindingFlags.Public |BindingFlags.Instance , null,new object[] { c },CultureInfo.CurrentCulture ,null);
                

                    default:
                        if (ConnectionStringUtil.IsProviderSqlServer(Provider))
                        {
                            return  (IDBSchemaServer) Assemblies.MsSqlSchema.CreateInstance( "LannoTo.ORDesigner.MsSqlSchema.MsSchemaServer",false,BindingFlags.CreateInstance |BindingFlags.Public |BindingFlags.Instance , null,new object[] { c },CultureInfo.CurrentCulture ,null);
                        }
                        break;
                }
            }
            catch (TargetInvocationException exception)
            {
                // A constructor that throws surfaces as TargetInvocationException, and its inner
                // exception is rethrown so callers see the original error type.
                throw exception.InnerException;
            }
            // Reached only when the provider is not recognised as a SQL Server provider.
            throw new NotSupportedException(ResourceStrings.UnknownProviderMessage);
        }

        public IDBSchemaServer CreateMetadata(string DesigntimeConnectionString, string Provider)
        {
            // Builds the same ConfigurationContext as CreateIManagedProviderInfo, then hands it to
            // the context overload.
            ConfigurationContext c = new ConfigurationContext(DesigntimeConnectionString, Provider, Services.ServiceProvider, false);
            return CreateMetadata(c, Provider);
        }
    }
    }
