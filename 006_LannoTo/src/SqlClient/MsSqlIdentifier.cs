/*
 * Supplies SQL Server syntax to the SqlIdentifier base: a SqlCommandBuilder is handed to the base
 * constructor, parameters take an @ prefix, and identifiers are quoted in square brackets.
 */
using System.Data.Common;
using System.Data.SqlClient;

namespace LannoTo.SqlClient
{
    internal class MsSqlIdentifier : SqlIdentifier
    {
        internal MsSqlIdentifier() : this(new SqlCommandBuilder())
        {
        }

        private MsSqlIdentifier(DbCommandBuilder builder) : base(builder)
        {
        }

        internal override string ParameterPrefix
        {
            get { return "@"; }
        }


        internal override string QuotePrefix
        {
            get { return "["; }
        }

        internal override string QuoteSuffix
        {
            get { return "]"; }
        }
    }
}
