/*
 * Model nodes for a table, its entity class and that class's members. A Table pairs a name with
 * one Type and may point at TableFunction objects for insert, update and delete. A Type holds
 * lists of Column and Association members, and a SubTypes list of further Types, so an inheritance
 * hierarchy forms a tree of any depth. The explicit interface members expose these objects and
 * lists through the generator's interfaces without copying them.
 */
using System.Collections.Generic;
using LannoTo.CodeGenerator.Linq;

namespace LannoTo.CodeGenerator.ObjectModel
{
    /// <summary>
    /// A database table with its row type and the functions used in place of generated
    /// insert, update and delete commands.
    /// </summary>
    public class Table : Node, ITable
    {
        /// <summary>
        /// Stores the given Type by reference, so one Type can be shared by more than one Table.
        /// Member and all three table functions stay null until set; each of the three is optional.
        /// </summary>
        public Table(string name, Type type)
        {
            this.Name = name;
            this.Type = type;
        }

        /// <summary>
        /// The designer element the table was built from.
        /// </summary>
        public object Origin { get; set; }
        public AccessModifier AccessModifier { get; set; }
        public string Name { get; set; }
        public string Member { get; set; }
        public MemberModifier Modifier { get; set; }
        public Type Type { get; set; }
        public TableFunction InsertFunction { get; set; }
        public TableFunction UpdateFunction { get; set; }
        public TableFunction DeleteFunction { get; set; }

        /// <summary>
        /// Returns the same Type object, typed as IType, so edits made through Table.Type are
        /// visible to ITable readers.
        /// </summary>
        IType ITable.Type
        {
            get { return this.Type; }
        }

        ITableFunction ITable.InsertFunction
        {
            get { return this.InsertFunction; }
        }

        ITableFunction ITable.UpdateFunction
        {
            get { return this.UpdateFunction; }
        }

        ITableFunction ITable.DeleteFunction
        {
            get { return this.DeleteFunction; }
        }
    }

    /// <summary>
    /// An entity class: columns, associations and the subtypes of an inheritance hierarchy.
    /// </summary>
    public class Type : Node, IType
    {
        /// <summary>
        /// All three lists start empty. Access, inheritance and lazy-loading settings keep their
        /// default values until assigned.
        /// </summary>
        public Type(string name)
        {
            this.Name = name;
            this.Associations = new List<Association>();
            this.Columns = new List<Column>();
            this.SubTypes = new List<Type>();
        }

        public AccessModifier AccessModifier { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Works together with IsInheritanceDefault and the SubTypes tree; it holds whatever string
        /// the model assigns and is not checked here.
        /// </summary>
        public string InheritanceCode { get; set; }
        public bool IsInheritanceDefault { get; set; }
        public ClassModifier InheritanceModifier { get; set; }
        public NHibernate.Lazy Lazy { get; set; }
        public List<Association> Associations { get; internal set; }
        public List<Column> Columns { get; internal set; }
        /// <summary>
        /// Each entry is a full Type with its own SubTypes, so walking the hierarchy means
        /// recursing through these lists.
        /// </summary>
        public List<Type> SubTypes { get; internal set; }

        /// <summary>
        /// This and the two getters below return the List objects themselves, typed as sequences of
        /// the interfaces.
        /// </summary>
        IEnumerable<IAssociation> IType.Associations
        {
            get { return this.Associations; }
        }

        IEnumerable<IColumn> IType.Columns
        {
            get { return this.Columns; }
        }

        IEnumerable<IType> IType.SubTypes
        {
            get { return this.SubTypes; }
        }
    }

    public class Column : Node, IColumn
    {
        /// <summary>
        /// Only the CLR type name is required. Member, Name, DbType, Expression and Storage stay
        /// null, and every boolean flag starts false until set.
        /// </summary>
        public Column(string clrType)
        {
            this.Type = clrType;
        }

        public string Member { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }
        public string DbType { get; set; }
        public string Expression { get; set; }
        public string Storage { get; set; }
        public AccessModifier AccessModifier { get; set; }
        public AccessModifier SetterAccessModifier { get; set; }
        public MemberModifier InheritanceModifier { get; set; }
        /// <summary>
        /// False by default, so a new Column does not allow null until this is set.
        /// </summary>
        public bool CanBeNull { get; set; }
        public bool IsDbGenerated { get; set; }
        public bool IsDelayLoaded { get; set; }
        public bool IsDiscriminator { get; set; }
        public bool IsPrimaryKey { get; set; }
        public bool IsReadOnly { get; set; }
        public bool IsVersion { get; set; }
        public AutoSync AutoSync { get; set; }
        public UpdateCheck UpdateCheck { get; set; }
    }

    /// <summary>
    /// One end of a relation between two types; ThisKey and OtherKey are comma-separated member
    /// names paired in order.
    /// </summary>
    public class Association : Node, IAssociation
    {
        /// <summary>
        /// Member, Type, both key strings and the other settings stay unset (null, false or the
        /// enum default) until assigned.
        /// </summary>
        public Association(string name)
        {
            this.Name = name;
        }

        public string Name { get; set; }
        public string Member { get; set; }
        public string Type { get; set; }
        public string Storage { get; set; }
        public string DeleteRule { get; set; }
        public string OtherKey { get; set; }
        public string ThisKey { get; set; }
        public bool IsForeignKey { get; set; }
        public bool DeleteOnNull { get; set; }
        public AccessModifier AccessModifier { get; set; }
        public AccessModifier SetterAccessModifier { get; set; }
        public MemberModifier InheritanceModifier { get; set; }
        public Cardinality Cardinality { get; set; }
        public string TableName { get; set; }
        public NHibernate.CollectionType CollectionType { get; set; }
        public string CollectionIndexColumn { get; set; }
        public string CollectionIndexType { get; set; }
        public NHibernate.NHCardinality NHCardinality { get; set; }
        public NHibernate.Lazy Lazy { get; set; }
        public string Cascade { get; set; }

        /// <summary>
        /// Assigns the comma-separated string as given, with no splitting or checking; an empty
        /// string or null is stored unchanged.
        /// </summary>
        public void SetOtherKey(string keys)
        {
            this.OtherKey = keys;
        }

        /// <summary>
        /// Like SetOtherKey, this only stores the string, so keeping its names in the same order as
        /// OtherKey is left to the caller.
        /// </summary>
        public void SetThisKey(string keys)
        {
            this.ThisKey = keys;
        }
    }
}
