/*
 * A function parameter: its CLR and database types, its direction and two names. GenerateMapping
 * copies DbType, Name and ParameterName into a ParameterMapping.
 */
namespace LannoTo.CodeGenerator.Linq
{
    using System;

    // System.Data.Linq.Mapping.ParameterAttribute
    public interface IParameter : INode
    {
        string DbType
        {
            get;
        }

        ParameterDirection Direction
        {
            get;
        }

        string Name
        {
            get;
        }

        string ParameterName { get; }

        string Type
        {
            get;
        }

    }
}
