using System;
using System.Collections.Generic;

namespace LannoTo.SqlClient
{
    /// <summary>
    /// The database types that a provider gives to CLR types, for the DDL the designer writes.
    /// </summary>
    internal abstract class TypeSystemProvider
    {
        /// <summary>
        /// The type system of the provider named by its full type name.
        /// </summary>
        internal static TypeSystemProvider CreateInstance(string providerType)
        {
            switch (providerType)
            {
                case "LannoTo.SqlClient.Sql2000Provider":
                case "LannoTo.SqlClient.Sql2005Provider":
                    return new SqlServerTypeSystem();
                default:
                    throw new NotSupportedException(providerType);
            }
        }

        internal abstract ProviderType From(Type clrType);

        /// <summary>
        /// The type a declared server type names, such as "NVarChar(50) NOT NULL".
        /// </summary>
        internal virtual ProviderType Parse(string serverType)
        {
            return new ProviderType(serverType.Trim());
        }
    }

    /// <summary>
    /// A database type as it is written in a query.
    /// </summary>
    internal class ProviderType
    {
        private readonly string queryString;

        internal ProviderType(string queryString)
        {
            this.queryString = queryString;
        }

        internal string ToQueryString()
        {
            return queryString;
        }

        internal bool IsString
        {
            get { return IsOneOf("char", "nchar", "varchar", "nvarchar", "text", "ntext", "xml"); }
        }

        internal bool IsNumeric
        {
            get { return IsOneOf("bit", "tinyint", "smallint", "int", "bigint", "decimal", "numeric", "money", "smallmoney", "float", "real"); }
        }

        internal bool IsBinary
        {
            get { return IsOneOf("binary", "varbinary", "image", "timestamp", "rowversion"); }
        }

        internal bool IsDateTime
        {
            get { return IsOneOf("date", "datetime", "datetime2", "smalldatetime", "datetimeoffset", "time"); }
        }

        /// <summary>Whether the type's base name, without size or modifiers, is one of these.</summary>
        private bool IsOneOf(params string[] names)
        {
            string baseName = queryString.Split(new[] { '(', ' ' }, 2)[0].ToLowerInvariant();
            return Array.IndexOf(names, baseName) >= 0;
        }
    }

    internal class SqlServerTypeSystem : TypeSystemProvider
    {
        private static readonly Dictionary<Type, string> types = new Dictionary<Type, string>
        {
            { typeof(bool), "Bit" },
            { typeof(byte), "TinyInt" },
            { typeof(short), "SmallInt" },
            { typeof(int), "Int" },
            { typeof(long), "BigInt" },
            { typeof(decimal), "Decimal(29,4)" },
            { typeof(float), "Real" },
            { typeof(double), "Float" },
            { typeof(DateTime), "DateTime" },
            { typeof(DateTimeOffset), "DateTimeOffset" },
            { typeof(TimeSpan), "Time" },
            { typeof(Guid), "UniqueIdentifier" },
            { typeof(char), "NChar(1)" },
            { typeof(string), "NVarChar(4000)" },
            { typeof(byte[]), "VarBinary(8000)" },
        };

        internal override ProviderType From(Type clrType)
        {
            Type type = Nullable.GetUnderlyingType(clrType) ?? clrType;
            string name;
            if (!types.TryGetValue(type, out name))
            {
                name = type.IsEnum ? types[Enum.GetUnderlyingType(type)] : "Sql_Variant";
            }
            return new ProviderType(name);
        }
    }
}
