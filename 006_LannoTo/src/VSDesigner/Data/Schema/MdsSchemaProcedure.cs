/*
 * Wraps an executable database object as an IDBSchemaProcedure, with P choosing the parameter
 * wrapper type. Whether it is a function, and whether it returns rows, comes from type tests on
 * the wrapped object. Parameters and ReturnedColumns are built on first read and then cached for
 * the object's lifetime. If the underlying collection throws NotSupportedException, the cached
 * wrapper is empty and flagged Supported = false, so callers can tell unsupported from empty. The
 * non-generic subclass fixes P to MdsSchemaParameter.
 */
using System;
using Microsoft.VisualStudio.Data.Services.RelationalObjectModel;

namespace LannoTo.VSDesigner.Data.Schema
{
    internal class MdsSchemaProcedure<P>:MdsSchemaObject, IDBSchemaProcedure where P:IDBSchemaParameter
    {
        private MdsSchemaColumns columns;
        private readonly IVsDataExecutableObject exeObject;
        private IDBSchemaParameters parameters;


        public MdsSchemaProcedure(IMdsSchemaServer server, IVsDataExecutableObject exeObject)
            : base(server, exeObject)
        {
            this.exeObject = exeObject;
        }

        public bool IsFunction
        {
            get { return exeObject is IVsDataScalarFunction || exeObject is IVsDataTabularFunction; }
        }

        public bool IsScalarFunction
        {
            get { return exeObject is IVsDataScalarFunction; }
        }

        public IDBSchemaParameters Parameters
        {
            get
            {
                if (parameters == null)
                {
                    try
                    {
                        // Only NotSupportedException is caught; any other exception leaves the
                        // field null, so the next read retries.
                        parameters = new MdsSchemaParameters<P>(Server, exeObject.Parameters);
                    }
                    catch (NotSupportedException)
                    {
                        //leave parameters empty - this collection is not even supported for views
                        parameters = new MdsSchemaParameters<P>(Server, null) {Supported = false};
                    }
                }
                return parameters;
            }
        }

        public IDBSchemaColumns ReturnedColumns
        {
            get
            {
                if (columns == null)
                {
                    try
                    {
                        // Objects that are not tabular, such as scalar functions, get an empty
                        // column list that is not flagged unsupported, unlike the catch branch.
                        IVsDataTabularObject tabObj = exeObject as IVsDataTabularObject;
                        if (tabObj != null)
                            columns = new MdsSchemaColumns(Server, tabObj.Columns);
                        else
                            columns = new MdsSchemaColumns(Server, new IVsDataColumn[0]); // not supported
                    }
                    catch (NotSupportedException)
                    {
                        //leave columns empty
                        columns = new MdsSchemaColumns(Server, new IVsDataColumn[0]) {Supported = false};
                    }
                }
                return columns;
            }
        }

        /// <summary>
        /// A stored procedure returns true only when ReturnedColumns is non-empty, which also
        /// builds and caches that list. An unsupported list counts as zero, giving false. Otherwise
        /// only tabular functions return true.
        /// </summary>
        public bool ReturnsRows
        {
            get
            {
                if (exeObject is IVsDataStoredProcedure)
                    return ReturnedColumns.Count > 0;
                return exeObject is IVsDataTabularFunction;
            }
        }

        public string Schema
        {
            get { return exeObject.Schema; }
        }
    }

    internal class MdsSchemaProcedure : MdsSchemaProcedure<MdsSchemaParameter>
    {
        public MdsSchemaProcedure(IMdsSchemaServer server, IVsDataExecutableObject exeObject)
            : base(server, exeObject)
        { }
    }
}
