/*
 * Model nodes for database functions and for the insert, update and delete functions a table maps
 * to. Function holds its parameter list, its return value and a list of Type result classes.
 * TableFunction points at a Function through MappedFunction and lists, in Arguments, which entity
 * member fills each named parameter. Each class also implements a code generator interface, and
 * the explicit members hand out the same lists typed as read-only sequences of those interfaces.
 */
using System.Collections.Generic;
using LannoTo.CodeGenerator.Linq;

namespace LannoTo.CodeGenerator.ObjectModel
{
    /// <summary>
    /// A stored procedure or database function and the method that calls it.
    /// </summary>
    public class Function : Node, IFunction
    {
        /// <summary>
        /// The database name becomes Name, and both lists start empty so callers can add to them at
        /// once; Method, Return and the modifiers keep their defaults (null or the first enum
        /// value) until set.
        /// </summary>
        public Function(string dbName)
        {
            this.Name = dbName;
            this.Parameters = new List<Parameter>();
            this.Types = new List<Type>();
        }

        public AccessModifier AccessModifier { get; set; }
        public bool HasMultipleResults { get; set; }
        public bool IsComposable { get; set; }
        public string Method { get; set; }
        public MemberModifier Modifier { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// The setter is internal, so code outside this assembly can change the list's contents but
        /// cannot replace the list.
        /// </summary>
        public List<Parameter> Parameters { get; internal set; }
        public Return Return { get; set; }
        public List<Type> Types { get; internal set; }

        /// <summary>
        /// Covariance lets the List&lt;Parameter&gt; be returned as IEnumerable&lt;IParameter&gt;
        /// without copying, so IFunction callers see later additions to Parameters.
        /// </summary>
        IEnumerable<IParameter> IFunction.Parameters
        {
            get { return this.Parameters; }
        }

        IReturn IFunction.Return
        {
            get { return this.Return; }
        }

        IEnumerable<IType> IFunction.Types
        {
            get { return this.Types; }
        }
    }

    /// <summary>
    /// A function parameter: Name is the database name, ParameterName the name in code.
    /// </summary>
    public class Parameter : Node, IParameter
    {
        /// <summary>
        /// Only the database name and the CLR type name are required; DbType and ParameterName stay
        /// null until assigned.
        /// </summary>
        public Parameter(string dbName, string clrType)
        {
            this.Name = dbName;
            this.Type = clrType;
        }

        public string DbType { get; set; }
        public string ParameterName { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }
        public ParameterDirection Direction { get; set; }
    }

    public class Return : Node, IReturn
    {
        /// <summary>
        /// DbType stays null until set; Type holds the CLR type name exactly as given.
        /// </summary>
        public Return(string clrType)
        {
            this.Type = clrType;
        }

        public string DbType { get; set; }
        public string Type { get; set; }
    }

    /// <summary>
    /// A table's insert, update or delete function: the mapped function and how entity members
    /// fill its parameters.
    /// </summary>
    public class TableFunction : Node, ITableFunction
    {
        /// <summary>
        /// Arguments starts empty, while MappedFunction and Return remain null until a table
        /// function is mapped.
        /// </summary>
        public TableFunction()
        {
            this.Arguments = new List<TableFunctionParameter>();
        }

        public AccessModifier AccessModifier { get; set; }
        public MemberModifier Modifier { get; set; }
        /// <summary>
        /// Holds a reference to a Function object, so changes made to that Function also show
        /// through this TableFunction.
        /// </summary>
        public Function MappedFunction { get; set; }
        public List<TableFunctionParameter> Arguments { get; internal set; }
        public TableFunctionReturn Return { get; set; }

        IEnumerable<ITableFunctionParameter> ITableFunction.Arguments
        {
            get { return this.Arguments; }
        }

        IFunction ITableFunction.MappedFunction
        {
            get { return this.MappedFunction; }
        }

        ITableFunctionReturn ITableFunction.Return
        {
            get { return this.Return; }
        }
    }

    public class TableFunctionParameter : Node, ITableFunctionParameter
    {
        public TableFunctionParameter(string parameterName, string member)
        {
            this.ParameterName = parameterName;
            this.Member = member;
        }

        public string ParameterName { get; set; }
        public string Member { get; set; }
        /// <summary>
        /// Nullable: null means the argument has no Current or Original value chosen.
        /// </summary>
        public Version? Version { get; set; }
    }

    public class TableFunctionReturn : Node, ITableFunctionReturn
    {
        public string Member { get; set; }
    }
}
