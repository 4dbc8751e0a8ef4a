/*
 * An entity type: its columns, associations, inheritance code and default flag, and SubTypes
 * forming an inheritance tree. GenerateMapping turns each visited type into a TypeMapping, linked
 * to any type whose visit encloses it.
 */
using System.Collections.Generic;
using LannoTo.CodeGenerator;

namespace LannoTo.CodeGenerator.Linq
{
	// System.Data.Linq.Mapping.InheritanceMappingAttribute
	public interface IType : INode
	{
        AccessModifier AccessModifier { get; }

        IEnumerable<IAssociation> Associations {
			get;
		}

		IEnumerable<IColumn> Columns
		{
			get;
		}

		string InheritanceCode
		{
			get;
		}
		
		bool IsInheritanceDefault
		{
			get;
		}

		string Name
		{
			get;
		}

		IEnumerable<IType> SubTypes
		{
			get;
		}

	    ClassModifier InheritanceModifier { get; }
	}
}
