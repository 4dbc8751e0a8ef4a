/*
 * Plain data classes that describe a model's external LINQ mapping as a tree: a database holds
 * tables and functions, a table holds one row type, and a type holds its members and its derived
 * types. Nothing here computes anything. Every collection property is created with its owner and
 * has no setter, so it is never null and is filled by adding to it.
 */
using System.Collections.Generic;

namespace LannoTo.CodeGenerator.Mapping
{
    /// <summary>
    /// The external LINQ mapping of a model: what a .map file is written from.
    /// </summary>
    public class DatabaseMapping
    {
        public string DatabaseName { get; set; }
        public string Provider { get; set; }
        /// <summary>
        /// Both lists start empty and cannot be replaced, so callers add tables and functions to
        /// them in place.
        /// </summary>
        public List<TableMapping> Tables { get; } = new List<TableMapping>();
        public List<FunctionMapping> Functions { get; } = new List<FunctionMapping>();
    }

    /// <summary>
    /// Pairs a table name with the class member that exposes it and the type its rows map to.
    /// </summary>
    public class TableMapping
    {
        public string TableName { get; set; }
        public string Member { get; set; }
        public TypeMapping RowType { get; set; }
    }

    /// <summary>
    /// A mapped type with its members; subtypes link back to it through BaseType.
    /// </summary>
    public class TypeMapping
    {
        public string Name { get; set; }
        public string InheritanceCode { get; set; }
        public bool IsInheritanceDefault { get; set; }
        /// <summary>
        /// BaseType and DerivedTypes are separate properties, and nothing here keeps them in step,
        /// so code that builds an inheritance tree has to set both sides itself.
        /// </summary>
        public TypeMapping BaseType { get; set; }
        public List<TypeMapping> DerivedTypes { get; } = new List<TypeMapping>();
        public List<MemberMapping> Members { get; } = new List<MemberMapping>();
    }

    /// <summary>
    /// Shared by ColumnMapping and AssociationMapping, so code that walks a type's Members list can
    /// read these three names without checking which kind it has.
    /// </summary>
    public abstract class MemberMapping
    {
        public string DbName { get; set; }
        public string MemberName { get; set; }
        public string StorageMemberName { get; set; }
    }

    /// <summary>
    /// A column member; UpdateCheck and AutoSync are null when left at their defaults.
    /// </summary>
    public class ColumnMapping : MemberMapping
    {
        public bool CanBeNull { get; set; }
        public string DbType { get; set; }
        public string Expression { get; set; }
        public bool IsDbGenerated { get; set; }
        public bool IsDiscriminator { get; set; }
        public bool IsPrimaryKey { get; set; }
        public bool IsVersion { get; set; }
        public UpdateCheck? UpdateCheck { get; set; }
        public AutoSync? AutoSync { get; set; }
    }

    public class AssociationMapping : MemberMapping
    {
        public string ThisKey { get; set; }
        public string OtherKey { get; set; }
        public string DeleteRule { get; set; }
        public bool DeleteOnNull { get; set; }
        public bool IsForeignKey { get; set; }
    }

    public class FunctionMapping
    {
        public string MethodName { get; set; }
        public string Name { get; set; }
        public bool IsComposable { get; set; }
        /// <summary>
        /// Parameters keep the order in which they are added.
        /// </summary>
        public List<ParameterMapping> Parameters { get; } = new List<ParameterMapping>();
        public ReturnMapping FunReturn { get; set; }
        /// <summary>
        /// Result types of the function; empty when nothing is added.
        /// </summary>
        public List<TypeMapping> Types { get; } = new List<TypeMapping>();
    }

    public class ParameterMapping
    {
        public string DbType { get; set; }
        public string Name { get; set; }
        public string ParameterName { get; set; }
    }

    public class ReturnMapping
    {
        public string DbType { get; set; }
    }
}
