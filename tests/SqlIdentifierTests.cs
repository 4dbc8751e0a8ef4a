using LannoTo.SqlClient;
using Xunit;

namespace Tests
{
    // Quoting of the table and column names that the DDL for "update database from model" uses.
    public class SqlIdentifierTests
    {
        [Fact]
        public void SqlServerNamesAreQuotedPartByPartAndUnquotedBack()
        {
            SqlIdentifier identifier = new MsSqlIdentifier();
            Assert.Equal("[dbo].[Order Details]", identifier.QuoteCompoundIdentifier("dbo.Order Details"));
            Assert.Equal("[dbo].[Order Details]", identifier.QuoteCompoundIdentifier("[dbo].[Order Details]"));
            Assert.Equal(new[] { "[dbo]", "[a.b]]c]" }, identifier.GetCompoundIdentifierParts("[dbo].[a.b]]c]"));
            Assert.Equal("a.b]c", identifier.UnquoteIdentifier("[a.b]]c]"));
            Assert.Equal("[a]]b]", identifier.QuoteIdentifier("a]b"));
        }
    }
}
