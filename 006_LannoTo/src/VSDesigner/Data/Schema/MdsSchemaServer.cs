using System;
using LannoTo.VSDesigner.Common;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;

namespace LannoTo.VSDesigner.Data.Schema
{
    /// <summary>
    /// P and T are created by Activator with this server as the single constructor argument, so
    /// each needs a matching public constructor. Both are created lazily and cached until Refresh.
    /// </summary>
    internal class MdsSchemaServer<P, T> : IMdsSchemaServer
        where P : IDBSchemaProcedures
        where T : IDBSchemaTables
    {
        private readonly IVsDataConnection connection;
        private readonly ConfigurationContext ctx;
        private bool inCachedOperation;
        private IDBSchemaProcedures procedures;
        private IVsDataMappedObjectSelector selector;
        private T tables;

        /// <summary>
        /// Constructor 
        /// </summary>
        /// <param name="ctx">The mds connection</param>
        public MdsSchemaServer(ConfigurationContext ctx)
        {
            if (ctx == null)
                throw new ArgumentNullException("connection");

            this.ctx = ctx;
            connection = ctx.Connection;
            if (connection == null)
                throw new InternalException("Could not get IVSDataConnection");
        }

        #region Implementation of IDBSchemaServer, etc

        /// <summary>
        /// Mark the beginning of a cached operation - any calls to get a dependent object (for example, IDBSchemaTables)
        /// will trigger a (potentially expensive)command to the server to get all related items.  Call this sparingly, and
        /// call EndCachedObject when appropriate (ideally right after the operation).
        /// <seealso cref="EndCachedOperation"/>
        /// </summary>
        public void BeginCachedOperation()
        {
            // reset all cached tables and procedures
            IVsDataObjectSupportModel iSupport = ((IServiceProvider) connection).GetService(
                typeof (IVsDataObjectSupportModel)) as IVsDataObjectSupportModel;
            if (iSupport == null)
                throw new InternalException("Could not get object support model");

            IVsDataObjectStore iStore = ((IServiceProvider) connection).GetService(typeof (IVsDataObjectStore)) as IVsDataObjectStore;
            if (iStore == null)
                throw new InternalException("Could not get object store");

            foreach (IVsDataMappedObjectType mappedType in iSupport.MappedTypes.Values)
            {
                foreach (IVsDataObjectType objType in mappedType.UnderlyingTypes)
                    iStore.InvalidateObjects(objType.Name);
            }

            inCachedOperation = true;
        }

        /// <summary>
        /// Mark the end of a cached operation - this will tell the server to go back to retrieving objects - either by
        /// returning the previously cached objects, or making calls to the server as required for each specific object type.
        /// <seealso cref="BeginCachedOperation"/>
        /// </summary>
        public void EndCachedOperation()
        {
            // currently no operation - server side operations are fast.
            inCachedOperation = false;
        }

        /// <summary>
        /// Gets rid of existing connections, which in turn get rid of 
        /// cached tables and procedures.
        /// It's a good idea to call this when you can potentially have
        /// stale connections in a long running task.
        /// </summary>
        public void Refresh()
        {
            // Drops the wrappers only. They are rebuilt on next access, and the object store is
            // not invalidated here.
            tables = default(T);
            procedures = null;
        }

        /// <summary>
        /// The MdsConnection on which this CommandText provider is operating.
        /// </summary>
        public ConfigurationContext ConfigurationContext
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return ctx; }
        }

        /// <summary>
        /// Returns the IVsDataConnection used for retrieving schema information from the server
        /// </summary>
        public IVsDataConnection Connection
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return connection; }
        }

        /// <summary>
        /// Returns the default catalog (database) for this connection
        /// </summary>
        public virtual string DefaultCatalog
        {
            get
            {
                // Null when the service is absent or the value is not a string.
                IVsDataSourceInformation iDSInfo = ((IServiceProvider) connection).GetService(typeof (IVsDataSourceInformation)) as IVsDataSourceInformation;
                if (iDSInfo != null)
                    return iDSInfo["DefaultCatalog"] as string;

                return null;
            }
        }

        /// <summary>
        /// Returns true if we're currently in a cached operation
        /// </summary>
        public bool InCachedOperation
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return inCachedOperation; }
        }

        IDBSchemaProcedures IDBSchemaServer.Procedures
        {
            get { return Procedures; }
        }

        IDBSchemaTables IDBSchemaServer.Tables
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return Tables; }
        }

        public IDBSchemaProcedures Procedures
        {
            get
            {
                // Created once and kept until Refresh.
                if (procedures == null)
                    procedures = (IDBSchemaProcedures) Activator.CreateInstance(typeof (P), this);

                return procedures;
            }
        }

        public IVsDataMappedObjectSelector Selector
        {
        [System.Diagnostics.DebuggerStepThrough]
        get
        {
            // Lookup exceptions are swallowed, so any failure surfaces as the InternalException
            // below. The lookup repeats on every access.
            try
            {
                selector = ((IServiceProvider)connection).GetService(typeof(IVsDataMappedObjectSelector)) as IVsDataMappedObjectSelector;
            }
            catch { }
            
            if (selector == null)
                throw new InternalException("Could not create mapped object selector");

            return selector;
        }
        }

        public IDBSchemaTables Tables
        {
            get
            {
                // default(T) marks "not yet created".
                if (!Equals(tables, default(T)))
                    return tables;

                return (IDBSchemaTables) (object) (tables = (T) Activator.CreateInstance(typeof (T), this));
            }
        }

        #endregion
    }

    /// <summary>
    /// Fixes the concrete procedure and table collection types used by the rest of the designer.
    /// </summary>
    internal class MdsSchemaServer : MdsSchemaServer<MdsSchemaProcedures, MdsSchemaTables>
    {
        public MdsSchemaServer(ConfigurationContext ctx) : base(ctx) {}
    }
}
