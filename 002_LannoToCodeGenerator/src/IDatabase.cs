/*
 * Root of the model that GenerateMapping walks: naming and namespace settings, connection,
 * serialization mode, target framework, and the tables and functions beneath it. GenerateMapping
 * takes DatabaseName from Name, falling back to Class when Name is null, and prefixes type names
 * with EntityNamespace.
 */
using System.Collections.Generic;
using LannoTo.CodeGenerator;
using System.Data.Linq;

namespace LannoTo.CodeGenerator.Linq
{
	public interface IDatabase: INode
	{
	    AccessModifier AccessModifier { get; }

	    string BaseType { get; }

		string Name
		{
			get;
		}

		IConnection Connection
		{
			get;
		}

		string ContextNamespace
		{
			get;
		}

		string EntityBase
		{
			get;
		}

		string EntityNamespace
		{
			get;
		}

		bool ExternalMapping
		{
			get;
		}

		IEnumerable<IFunction> Functions
		{
			get;
		}

	    ClassModifier InheritanceModifier { get; }

	    string Class { get; }

	    string Provider { get; }

		SerializationMode Serialization
		{
			get;
		}

		IEnumerable<ITable> Tables
		{
			get;
		}

	    Framework Framework { get; }
	}
}
