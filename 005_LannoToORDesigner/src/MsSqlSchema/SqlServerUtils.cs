/*
 * Builds SQL Server type declaration text such as NVarChar(50), VarBinary(MAX) or Decimal(18,2)
 * from schema parameters and columns. Both entry points cast the provider-specific type id to
 * SqlDbType, then the predicates at the end decide whether a length suffix or a precision and
 * scale suffix is appended. Exceptions are swallowed: a parameter falls back to its native type
 * text, a column to an empty string.
 */
using System;
using System.Data;
using System.Globalization;
using System.Text;

using LannoTo.VSDesigner.Data.Schema;
using LannoTo.VSDesigner.Common;

namespace LannoTo.ORDesigner.MsSqlSchema
{
    internal static class SqlServerUtils
    {
        /// <summary>
        /// parameter转换为类型申明
        /// </summary>
        internal static String GetSqlParameter(IDBSchemaParameter parameter)
        {
            if (parameter == null)
                return String.Empty;
            try
            {
                SqlDbType sqlType;
                sqlType = (SqlDbType)parameter.ProviderSpecificTypeId;

                StringBuilder sb = new StringBuilder(sqlType.ToString());
                if (HasSize(sqlType))
                {
                    // A size of -1 or int.MaxValue marks a max-length type, so NVarChar with size
                    // -1 becomes NVarChar(MAX), while size 50 gives NVarChar(50).
                    bool isMax = (parameter.Size == -1 || parameter.Size == int.MaxValue);
                    sb.AppendFormat("({0})", isMax ? "MAX" : parameter.Size.ToString(CultureInfo.InvariantCulture));
                }
                return sb.ToString();
            }
            catch (Exception) { }
            // Reached only when the try block throws; the provider's own type name is returned
            // unformatted.
            return parameter.NativeType;
        }

        /// <summary>
        /// 列转换<param name="column"></param>
        /// </summary>
        internal static string GetSqlTypeDeclaration(IDBSchemaColumn column)
        {
            if (column != null)
            {
                try
                {
                    // Precision and scale that are missing or not int default to 0. Length is
                    // unboxed straight to int, so a null or non-int value throws and the column
                    // gets an empty string.
                    int precision = column.UnderlyingProperties["NumericPrecision"] is int ? (int)column.UnderlyingProperties["NumericPrecision"] : 0;
                    int scale = column.UnderlyingProperties["NumericScale"] is int ? (int)column.UnderlyingProperties["NumericScale"] : 0;
                    bool isIdentity = column.UnderlyingProperties.ContainsKey("IsIdentity") && column.UnderlyingProperties["IsIdentity"] is bool ? (bool)column.UnderlyingProperties["IsIdentity"] : false;
                    return GetSqlTypeDeclaration((SqlDbType)column.ProviderSpecificTypeId, (int)(column.UnderlyingProperties["Length"]), precision, scale, !column.IsNullable, isIdentity);
                }
                catch (Exception) { }
            }
            return string.Empty;
        }

        /// <summary>
        /// 生成Sql类型申明
        /// </summary>
        internal static String GetSqlTypeDeclaration(SqlDbType sqlType, int size, int precision, int scale, bool nonNull, bool isAutoIncrement)
        {
            StringBuilder declaration = new StringBuilder();
            // Timestamp is written as rowversion; every other type uses its SqlDbType name as is,
            // e.g. Int.
            if (sqlType == SqlDbType.Timestamp)
            {
                declaration.Append("rowversion");
            }
            else
            {
                declaration.Append(sqlType.ToString());
            }

            if (HasSize(sqlType))
            {
                bool isMax = (size == -1 || size == int.MaxValue);
                declaration.AppendFormat("({0})", isMax ? "MAX" : size.ToString(CultureInfo.InvariantCulture));
            }
            else if (HasPrecision(sqlType))
            {
                // Only Decimal reaches this branch: precision 18 and scale 2 give Decimal(18,2).
                declaration.Append("(");
                declaration.Append(precision);
                if (HasScale(sqlType))
                {
                    declaration.Append(",");
                    declaration.Append(scale);
                }
                declaration.Append(")");
            }

            return declaration.ToString();
        }

        internal static bool HasPrecision(SqlDbType type)
        {
            return type == SqlDbType.Decimal;
        }

        internal static bool HasScale(SqlDbType type)
        {
            return type == SqlDbType.Decimal;
        }

        /// <summary>
        /// Only these six binary and character types take a length suffix; all others, Text and
        /// NText among them, get none.
        /// </summary>
        internal static bool HasSize(SqlDbType type)
        {
            switch (type)
            {
                case SqlDbType.Binary:
                case SqlDbType.Char:
                case SqlDbType.NChar:
                case SqlDbType.NVarChar:
                case SqlDbType.VarBinary:
                case SqlDbType.VarChar:
                    return true;
                default:
                    return false;
            }
        }

    }
}
