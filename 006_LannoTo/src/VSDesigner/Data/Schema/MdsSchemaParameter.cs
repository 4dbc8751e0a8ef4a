/*
 * Adapts a Visual Studio data parameter to IDBSchemaParameter. Each property reads the wrapped
 * IVsDataParameter on every call, without caching. DbType is a cast of the parameter's integer
 * ADO.NET type, and Direction translates the data services enum into
 * System.Data.ParameterDirection.
 */
using System;
using System.Data;
using Microsoft.VisualStudio.Data.Services.RelationalObjectModel;
using Microsoft.VisualStudio.Data.Services.SupportEntities;

namespace LannoTo.VSDesigner.Data.Schema
{
    #region MdsSchemaParameter

    internal class MdsSchemaParameter : MdsSchemaObject, IDBSchemaParameter
    {
        private readonly IVsDataParameter parameter;

        public MdsSchemaParameter(IMdsSchemaServer server, IVsDataParameter parameter)
            : base(server, parameter)
        {
            this.parameter = parameter;
            Type t = parameter.GetType();
        }

        public DbType DbType
        {
            // The integer from AdoDotNetDbType is cast straight to DbType, so the two numberings
            // must agree; no range check is made.
            get { return (DbType)parameter.AdoDotNetDbType; }
        }

        private static readonly int[] MetaDataDirectionToAdoDirection =
            new[] { 1, 1, 3, 3, 2, 2, 6, 6 };
        private const int INVALID_DIRECTION = -1;

        public ParameterDirection Direction
        {
            get
            {
                // Unknown and any unlisted value map to Input, so this getter never throws.
                switch (parameter.Direction)
                {
                    case DataParameterDirection.In:
                        return ParameterDirection.Input;
                    case DataParameterDirection.InOut:
                        return ParameterDirection.InputOutput;
                    case DataParameterDirection.Out:
                        return ParameterDirection.Output;
                    case DataParameterDirection.ReturnValue:
                        return ParameterDirection.ReturnValue;
                    case DataParameterDirection.Unknown:
                    default:
                        return ParameterDirection.Input;
                }
            }
        }

        public string NativeType
        {
            get
            { 
                return this.parameter.NativeDataType;
            }
        }

        public int Precision
        {
            get { return this.parameter.Precision; }
        }

        /// <summary>
        /// Explicit interface implementation, so only callers holding IDBSchemaParameter see it; it
        /// returns the provider's ADO.NET data type integer.
        /// </summary>
        int IDBSchemaParameter.ProviderSpecificTypeId
        {
            get
            { 
                return this.parameter.AdoDotNetDataType;
            }
        }

        public int Scale
        {
            get
            { 
                return this.parameter.Scale;
            }
        }

        /// <summary>
        /// Size is reported from the parameter's Length.
        /// </summary>
        public int Size
        {
            get { return this.parameter.Length; }
        }

        public Type UrtType
        {
            get { return this.parameter.FrameworkDataType; }
        }

        public string UserDataType
        {
            get { return this.parameter.UserDataType; }
        }
    }
    #endregion
}
