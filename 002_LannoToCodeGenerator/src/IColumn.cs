/*
 * Read-only description of one column: member, CLR and database types, expression, storage, key,
 * generation, nullability, version, delay-load and discriminator flags, concurrency settings and
 * modifiers. GenerateMapping copies most of these into a ColumnMapping.
 */
namespace LannoTo.CodeGenerator.Linq
{
    using System;
	using LannoTo.CodeGenerator;

	// System.Data.Linq.Mapping.ColumnAttribute
	public interface IColumn : INode
	{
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

		string DbType
		{
			get;
		}

        string Expression { get; }


        AccessModifier AccessModifier { get; }
        AccessModifier SetterAccessModifier { get; }

        string Storage
        {
			get;
		}

		bool IsPrimaryKey
		{
			get;
		}

		bool IsDbGenerated
		{
			get;
		}

		bool CanBeNull
		{
			get;
		}

		bool IsReadOnly
		{
			get;
		}

		bool IsVersion
		{
			get;
		}

		bool IsDelayLoaded
		{
			get;
		}

        bool IsDiscriminator { get; }

        /// <summary>
        /// GenerateMapping copies UpdateCheck only when it is not Always, and AutoSync only when it
        /// is not Never.
        /// </summary>
        UpdateCheck UpdateCheck { get; }

        AutoSync AutoSync { get; }

        MemberModifier InheritanceModifier { get; }

	}
}
