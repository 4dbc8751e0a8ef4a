/*
 * Declares the read-only schema model. A server exposes table and procedure collections; tables
 * carry columns and constraints, and procedures carry parameters and returned columns. Every
 * schema object has a name, display names, a data-object identifier and a mapped object, and it
 * can format that identifier in two ways. Collections add a Supported flag and a name service to
 * either the non-generic or the generic collection contract.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using LannoTo.VSDesigner.Common;
using LannoTo.VSDesigner.Data.Local;
using Microsoft.VisualStudio.Data.Services.RelationalObjectModel;
using System;
using Microsoft.VisualStudio.Data.Services;

namespace LannoTo.VSDesigner.Data.Schema
{
    /// <summary>
    /// Supported reports whether the provider can list this kind of object at all;
    /// MdsSchemaProcedures clears it only when none of its three object kinds is supported.
    /// </summary>
    internal interface IDBSchemaCollection : INamedObjectCollection
    {
        bool Supported
        {
            get;
        }
    }
    /// <summary>
    /// Generic counterpart used by IDBSchemaColumns, so column collections are typed
    /// ICollection&lt;T&gt; rather than ICollection plus IEnumerable&lt;T&gt; like the other
    /// collections.
    /// </summary>
    internal interface IDBSchemaCollection<T> : INamedObjectCollection<T>
    {
        bool Supported
        {
            get;
        }
    }
    /// <summary>
    /// Column type information comes in three forms: the ADO.NET DbType, the provider's NativeType
    /// and ProviderSpecificTypeId, and the UrtType. Precision, Scale and Size qualify it.
    /// </summary>
    internal interface IDBSchemaColumn : IDBSchemaObject, INamedObject
    {
        DbType DbType
        {
            get;
        }
        bool IsComputed
        {
            get;
        }
        bool IsNullable
        {
            get;
        }
        string NativeType
        {
            get;
        }
        int Precision
        {
            get;
        }
        int ProviderSpecificTypeId
        {
            get;
        }
        int Scale
        {
            get;
        }
        int Size { get; }
        IDictionary<string, object> UnderlyingProperties { get; }
        Type UrtType { get; }
        string Comment { get; }
    }
    internal interface IDBSchemaColumns : IDBSchemaCollection<IDBSchemaColumn>
    {
        IDBSchemaColumn this[int index]
        {
            get;
        }
        IDBSchemaColumn this[string key]
        {
            get;
        }
    }
    /// <summary>
    /// Constraint, parameter, procedure and table collections pair the non-generic
    /// IDBSchemaCollection with IEnumerable&lt;T&gt; and are read through indexers by position, key
    /// or identifier.
    /// </summary>
    internal interface IDBSchemaConstraints : IDBSchemaCollection, IEnumerable<IDBSchemaConstraint>
    {
        IDBSchemaConstraint this[int index]
        {
            get;
        }
        IDBSchemaConstraint this[string key]
        {
            get;
        }
    }
    internal interface IDBSchemaConstraint : IDBSchemaObject, INamedObject
    {
    }
    /// <summary>
    /// A primary key is a unique-key constraint, so it takes its Columns list from
    /// IDBSchemaUniqueKeyConstraint and adds no members of its own.
    /// </summary>
    internal interface IDBSchemaPrimaryKeyConstraint : IDBSchemaUniqueKeyConstraint, IDBSchemaConstraint, IDBSchemaObject, INamedObject
    {
    }
    /// <summary>
    /// Each end of a foreign key is described twice, once as a schema table and once as a
    /// data-object identifier. ParentColumns and AllParentColumns are separate column lists, and
    /// DeleteRule and UpdateRule use System.Data.Rule.
    /// </summary>
    internal interface IDBSchemaForeignKeyConstraint : IDBSchemaConstraint, IDBSchemaObject, INamedObject
    {
        IDBSchemaColumns AllParentColumns
        {
            get;
        }
        IDBSchemaColumns ChildColumns
        {
            get;
        }
        IDBSchemaTable ChildTable
        {
            get;
        }
        IVsDataObjectIdentifier ChildTableIdentifier
        {
            get;
        }
        Rule DeleteRule
        {
            get;
        }
        IDBSchemaColumns ParentColumns
        {
            get;
        }
        IDBSchemaTable ParentTable
        {
            get;
        }
        IVsDataObjectIdentifier ParentTableIdentifier
        {
            get;
        }
        Rule UpdateRule
        {
            get;
        }
    }
    /// <summary>
    /// Base of every schema object. Name comes from INamedObject, while DisplayName, ShortName and
    /// QuotedShortName are separate read-only strings. IdentifierToString renders Identifier in the
    /// requested IdentifierFormat.
    /// </summary>
    internal interface IDBSchemaObject : INamedObject
    {
        string DisplayName
        {
            get;
        }
        IVsDataObjectIdentifier Identifier
        {
            get;
        }
        IVsDataMappedObject MdsObject
        {
            get;
        }
        string QuotedShortName
        {
            get;
        }
        string ShortName
        {
            get;
        }
        string IdentifierToString(IdentifierFormat format);
    }
    internal interface IDBSchemaParameter : IDBSchemaObject, INamedObject
    {
        DbType DbType
        {
            get;
        }
        ParameterDirection Direction
        {
            get;
        }
        string NativeType
        {
            get;
        }
        int Precision
        {
            get;
        }
        int ProviderSpecificTypeId
        {
            get;
        }
        int Scale
        {
            get;
        }
        int Size { get; }
        Type UrtType { get; }
        string UserDataType { get; }
    }
    internal interface IDBSchemaParameters : IDBSchemaCollection, IEnumerable<IDBSchemaParameter>
    {
        IDBSchemaParameter this[int index]
        {
            get;
        }
        IDBSchemaParameter this[string key]
        {
            get;
        }
    }
    /// <summary>
    /// One procedure collection holds stored procedures, tabular functions and scalar functions
    /// alike (see MdsSchemaProcedures), so this interface carries the IsFunction and
    /// IsScalarFunction flags.
    /// </summary>
    internal interface IDBSchemaProcedure : IDBSchemaObject, INamedObject
    {
        bool IsFunction { get; }
        bool IsScalarFunction { get; }
        IDBSchemaParameters Parameters
        {
            get;
        }
        IDBSchemaColumns ReturnedColumns
        {
            get;
        }
        bool ReturnsRows
        {
            get;
        }
        string Schema
        {
            get;
        }
    }

    /// <summary>
    /// The MdsSchemaProcedures implementation returns null when nothing matches, and it throws on a
    /// null identifier or a blank key.
    /// </summary>
    internal interface IDBSchemaProcedures : IDBSchemaCollection, IEnumerable<IDBSchemaProcedure>
    {
        IDBSchemaProcedure this[IVsDataObjectIdentifier identifier]
        {
            get;
        }
        IDBSchemaProcedure this[string key]
        {
            get;
        }
    }

    internal interface IDBSchemaTable : IDBSchemaObject, INamedObject
    {
        IDBSchemaColumns Columns
        {
            get;
        }
        IDBSchemaConstraints Constraints
        {
            get;
        }
        bool IsView
        {
            get;
        }
        string Schema { get; }
        IMdsSchemaServer Server { get; }
    }
    internal interface IDBSchemaTables : IDBSchemaCollection, IEnumerable<IDBSchemaTable>
    {
        IDBSchemaTable this[IVsDataObjectIdentifier identifier]
        {
            get;
        }
        IDBSchemaTable this[string key]
        {
            get;
        }
    }
    internal interface IDBSchemaUniqueKeyConstraint : IDBSchemaConstraint, IDBSchemaObject, INamedObject
    {
        IDBSchemaColumns Columns
        {
            get;
        }
    }
    /// <summary>
    /// MdsSchemaProcedures passes DefaultCatalog as the first restriction of every selector query.
    /// It uses InCachedOperation to choose the selector's second argument.
    /// </summary>
    internal interface IMdsSchemaServer : IDBSchemaServer
    {
        ConfigurationContext ConfigurationContext
        {
            get;
        }
        IVsDataMappedObjectSelector Selector { get; }
        string DefaultCatalog { get; }
        bool InCachedOperation { get; }
    }
    internal interface IDBSchemaServer
    {
        IVsDataConnection Connection
        {
            get;
        }
        IDBSchemaProcedures Procedures
        {
            get;
        }
        IDBSchemaTables Tables
        {
            get;
        }
        void BeginCachedOperation();
        void EndCachedOperation();
        void Refresh();
    }
    /// <summary>
    /// These are the two string forms under which MdsSchemaProcedures registers every procedure it
    /// finds in a full enumeration.
    /// </summary>
    internal enum IdentifierFormat
    {
        Default,
        FullyQualified
    }
}
