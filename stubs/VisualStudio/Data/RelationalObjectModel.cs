// Stand-in for DDEX's relational object model (Microsoft.VisualStudio.Data.Services.RelationalObjectModel):
// the mapped tables, views, columns, keys, routines and parameters the designer reads; Schema.cs fills them.
using System;
using System.Collections.Generic;

namespace Microsoft.VisualStudio.Data.Services.RelationalObjectModel
{
    public enum DataParameterDirection
    {
        Unknown = 0,
        In = 1,
        InOut = 2,
        Out = 3,
        ReturnValue = 4
    }

    public interface IVsDataTabularObject : IVsDataMappedObject
    {
        string Schema { get; }
        bool IsSystemObject { get; }
        IList<IVsDataColumn> Columns { get; }
    }

    [DataMappedObjectType("Table")]
    public interface IVsDataTable : IVsDataTabularObject
    {
        new IList<IVsDataTableColumn> Columns { get; }
        IList<IVsDataTableUniqueKey> UniqueKeys { get; }
        IList<IVsDataTableForeignKey> ForeignKeys { get; }
    }

    [DataMappedObjectType("View")]
    public interface IVsDataView : IVsDataTabularObject
    {
    }

    [DataMappedObjectType("TableColumn")]
    [DataMappedObjectType("ViewColumn")]
    [DataMappedObjectType("TabularFunctionColumn")]
    public interface IVsDataColumn : IVsDataMappedObject
    {
        int AdoDotNetDbType { get; }
        int AdoDotNetDataType { get; }
        string NativeDataType { get; }
        int Length { get; }
        int Precision { get; }
        int Scale { get; }
        Type FrameworkDataType { get; }
        bool IsNullable { get; }
    }

    [DataMappedObjectType("TableColumn")]
    public interface IVsDataTableColumn : IVsDataColumn
    {
        bool IsComputed { get; }
    }

    public interface IVsDataTableConstraint : IVsDataMappedObject
    {
        IVsDataTable Table { get; }
    }

    [DataMappedObjectType("TableUniqueKey")]
    public interface IVsDataTableUniqueKey : IVsDataTableConstraint
    {
        bool IsPrimary { get; }
        IList<IVsDataTableColumn> Columns { get; }
    }

    [DataMappedObjectType("TableForeignKey")]
    public interface IVsDataTableForeignKey : IVsDataTableConstraint
    {
        IVsDataTable ReferencedTable { get; }
        IVsDataTableUniqueKey ReferencedUniqueKey { get; }
        IList<IVsDataTableForeignKeyColumn> Columns { get; }
        /// <summary>A System.Data.Rule value.</summary>
        int DeleteAction { get; }
        int UpdateAction { get; }
    }

    [DataMappedObjectType("TableForeignKeyColumn")]
    public interface IVsDataTableForeignKeyColumn : IVsDataMappedObject
    {
        IVsDataTableColumn ReferencedColumn { get; }
    }

    public interface IVsDataExecutableObject : IVsDataMappedObject
    {
        string Schema { get; }
        bool IsSystemObject { get; }
        IList<IVsDataParameter> Parameters { get; }
    }

    [DataMappedObjectType("StoredProcedure")]
    public interface IVsDataStoredProcedure : IVsDataExecutableObject
    {
    }

    [DataMappedObjectType("TabularFunction")]
    public interface IVsDataTabularFunction : IVsDataExecutableObject, IVsDataTabularObject
    {
        new string Schema { get; }
        new bool IsSystemObject { get; }
    }

    [DataMappedObjectType("ScalarFunction")]
    public interface IVsDataScalarFunction : IVsDataExecutableObject
    {
    }

    [DataMappedObjectType("StoredProcedureParameter")]
    [DataMappedObjectType("FunctionParameter")]
    public interface IVsDataParameter : IVsDataMappedObject
    {
        DataParameterDirection Direction { get; }
        string NativeDataType { get; }
        string UserDataType { get; }
        int AdoDotNetDbType { get; }
        int AdoDotNetDataType { get; }
        int Length { get; }
        int Precision { get; }
        int Scale { get; }
        Type FrameworkDataType { get; }
    }
}
