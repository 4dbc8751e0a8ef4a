namespace LannoTo.VSDesigner.Data
{
	using System;
	using System.Reflection;
    using Microsoft.VisualStudio.OLE.Interop;
    using Microsoft.VisualStudio.Data.Core;

    /// <summary>
    /// Most members here forward to the environment's own DataDesignUtil through reflection on the
    /// type loaded below.
    /// </summary>
    internal class DataDesignUtil
    {
        private const string TypeName = "Microsoft.VSDesigner.Data.DataDesignUtil";
        /// <summary>
        /// This is null if the assembly lacks the type, and IsTimeout would then fail on first use.
        /// </summary>
        private static Type SourceType = Assemblies.VSDesigner.GetType(TypeName);

        #region Mapping Rules

        public static Type DbObjectTypeToMDSMappedType(DbObjectType dbObjType,
            IManagedProviderInfo providerInfo)
        {
            switch (dbObjType)
            {
                case DbObjectType.Table:
                    return typeof(Microsoft.VisualStudio.Data.Services.RelationalObjectModel.IVsDataTable);
                case DbObjectType.View:
                    return typeof(Microsoft.VisualStudio.Data.Services.RelationalObjectModel.IVsDataView);
                case DbObjectType.StoredProcedure:
                    return typeof(Microsoft.VisualStudio.Data.Services.RelationalObjectModel.IVsDataStoredProcedure);
                case DbObjectType.Function:

                    // For functions, a provider that is not a ManagedProvider is treated as having
                    // only tabular functions.
                    ManagedProvider provider = providerInfo as ManagedProvider;

                    // if it's not a managed provider, we only check for the standard interfaces.
                    if (provider == null)
                        return typeof(Microsoft.VisualStudio.Data.Services.RelationalObjectModel.IVsDataTabularFunction);

                    // look for the tabluar function's type, if exists
                    // it's tabular by default.
                    Microsoft.VisualStudio.Data.Services.IVsDataObjectType[] funcTypes =
                        provider.GetTypesForMappedType(
                        typeof(Microsoft.VisualStudio.Data.Services.RelationalObjectModel.IVsDataTabularFunction), null);

                    // A provider that maps any type to tabular functions gets tabular; otherwise
                    // the function is taken to be scalar.
                    if (funcTypes != null && funcTypes.Length > 0)
                        return typeof(Microsoft.VisualStudio.Data.Services.RelationalObjectModel.IVsDataTabularFunction);

                    return typeof(Microsoft.VisualStudio.Data.Services.RelationalObjectModel.IVsDataScalarFunction);

                default:
                    // Only tables, views, stored procedures and functions have a mapped type;
                    // every other kind throws.
                    throw new LannoTo.VSDesigner.Common.InternalException("We do not have a MDS mapped type for DbObjectType = " + Enum.GetName(typeof(DbObjectType), dbObjType));
            }
        }

        #endregion Mapping Rules

        #region Timeout Functions

        /// <summary>
        /// Determines whether the method has timed out, based on the time of the connection and the connection timeout.
        /// </summary>
        /// <param name="e">The exception to throw.</param>
        /// <param name="start">The time of the connection.</param>
        public static void ThrowIfTimeout(Exception e, DateTime start)
        {
            ThrowIfTimeout(e, start, null);
        }

        /// <summary>
        /// Determines whether the method has timed out, based on the time of the connection and the connection timeout.
        /// </summary>
        /// <param name="e">The exception to throw.</param>
        /// <param name="start">The time of the connection.</param>
        /// <param name="conn">The connection.</param>
        public static void ThrowIfTimeout(Exception e, DateTime start, LannoTo.VSDesigner.DataSource.IDesignConnection conn)
        {
            // The argument is checked before the timeout test, so a null exception fails even when
            // nothing has timed out.
            if (e == null)
                throw new ArgumentNullException("e");

            // If its a timeout, mark the connection as broken and rethrow the exception
            if (IsTimeout(start))
            {
                // The connection is marked broken before throwing, so callers can tell it should
                // not be reused.
                if (conn != null)
                    conn.Broken = true;

                // The exception is thrown only when the time is up; otherwise the method returns
                // and the caller goes on.
                throw e;
            }
        }

        /// <summary>
        /// Determines whether the operation started at <paramref name="start"/> has timed out.
        /// </summary>
        /// <param name="start">The time when the operation started</param>
        /// <returns>True if timed out; otherwise false.</returns>
        public static bool IsTimeout(DateTime start)
        {
            BindingFlags flags = BindingFlags.InvokeMethod | BindingFlags.Static | BindingFlags.Public;
            // The timeout rule lives in the environment's own method, invoked as a public static
            // member.
            bool timeout = (bool)SourceType.InvokeMember("IsTimeout", flags, null, null, new object[] { start });
            return timeout;
        }

        #endregion Timeout Functions
	}
}
