/*
 * Read-only description of an association between types: member and storage, the key columns on
 * each side, cardinality, delete behaviour and modifiers. GenerateMapping copies its name, member,
 * storage, keys, delete settings and foreign-key flag into an AssociationMapping.
 */
namespace LannoTo.CodeGenerator.Linq
{
	using System;
	using LannoTo.CodeGenerator;

	// System.Data.Linq.Mapping.AssociationAttribute
	public interface IAssociation : INode
	{
        // columns
        string OtherKey { get; }
        string ThisKey { get; }

		string Member
		{
			get;
		}

		string Type
		{
			get;
		}

		string Name
		{
			get;
		}

		bool IsForeignKey
		{
			get;
		}

		string Storage
		{
			get;
		}
        AccessModifier AccessModifier { get; }
        AccessModifier SetterAccessModifier { get; }

        Cardinality Cardinality { get; }

        bool DeleteOnNull { get; }
        string DeleteRule { get; }

        MemberModifier InheritanceModifier { get; }

	}
}
