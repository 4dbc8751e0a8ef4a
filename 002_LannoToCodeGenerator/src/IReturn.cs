/*
 * A function's return, with settable CLR and database types; GenerateMapping records only DbType.
 */
namespace LannoTo.CodeGenerator.Linq
{
    using System;

    // System.Data.Linq.Mapping.ReturnTypeAttribute
    public interface IReturn : INode
    {
        string DbType
        {
            get;
            set;
        }
        string Type
        {
            get;
            set;
        }


    }
}
