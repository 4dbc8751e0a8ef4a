/*
 * Wraps a provider's DbCommandBuilder to quote and unquote identifiers, with each subclass giving
 * the quote prefix, quote suffix and parameter prefix. QuoteIdentifier unquotes before it quotes,
 * so a name that is already quoted is not quoted twice. QuoteCompoundIdentifier splits a dotted
 * name and quotes each part.
 */
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Text;

namespace LannoTo.SqlClient
{
    /// <summary>
    /// Quotes and unquotes database identifiers with the provider's command builder; compound
    /// names (schema.table) are split at dots outside quotes.
    /// </summary>
    internal abstract class SqlIdentifier
    {
        private readonly DbCommandBuilder builder;

        protected SqlIdentifier(DbCommandBuilder builder)
        {
            this.builder = builder;
        }

        internal abstract string ParameterPrefix { get; }

        internal abstract string QuotePrefix { get; }

        internal abstract string QuoteSuffix { get; }

        internal string QuoteIdentifier(string name)
        {
            return builder.QuoteIdentifier(UnquoteIdentifier(name));
        }

        internal string UnquoteIdentifier(string name)
        {
            // The length test keeps a name made of a single quote character from being passed to
            // the builder as quoted: with prefix and suffix both ", a lone " has length 1, which
            // is less than 2, so it is returned as it is.
            if (name.StartsWith(QuotePrefix) && name.EndsWith(QuoteSuffix) && name.Length >= QuotePrefix.Length + QuoteSuffix.Length)
            {
                return builder.UnquoteIdentifier(name);
            }
            return name;
        }

        internal string QuoteCompoundIdentifier(string name)
        {
            return string.Join(".", GetCompoundIdentifierParts(name).Select(QuoteIdentifier).ToArray());
        }

        /// <summary>
        /// With prefix [ and suffix ], "dbo.[My.Table]" splits into "dbo" and "[My.Table]": a dot
        /// inside quotes stays in the part, and the quote characters themselves are kept.
        /// </summary>
        internal string[] GetCompoundIdentifierParts(string name)
        {
            List<string> parts = new List<string>();
            StringBuilder part = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < name.Length; i++)
            {
                if (!quoted && string.CompareOrdinal(name, i, QuotePrefix, 0, QuotePrefix.Length) == 0)
                {
                    quoted = true;
                }
                else if (quoted && string.CompareOrdinal(name, i, QuoteSuffix, 0, QuoteSuffix.Length) == 0)
                {
                    // A doubled suffix inside quotes is an escaped suffix: both characters are
                    // kept, the index skips past the first, and the part stays quoted, so "[a]]b]"
                    // gives one part.
                    bool escaped = string.CompareOrdinal(name, i + QuoteSuffix.Length, QuoteSuffix, 0, QuoteSuffix.Length) == 0;
                    if (escaped)
                    {
                        part.Append(QuoteSuffix);
                        i += QuoteSuffix.Length;
                    }
                    else
                    {
                        quoted = false;
                    }
                }
                else if (!quoted && name[i] == '.')
                {
                    parts.Add(part.ToString());
                    part.Length = 0;
                    continue;
                }
                part.Append(name[i]);
            }
            parts.Add(part.ToString());
            return parts.ToArray();
        }
    }
}
