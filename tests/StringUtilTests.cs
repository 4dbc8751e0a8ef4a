using LannoTo.ORDesigner.Common;
using Xunit;

namespace Tests
{
    // Name comparisons the designer makes between model and database names.
    public class StringUtilTests
    {
        [Fact]
        public void EqualValueTreatsNullsAndCaseAsTheDesignerExpects()
        {
            Assert.True(StringUtil.EqualValue(null, null));
            Assert.False(StringUtil.EqualValue(null, ""));
            Assert.False(StringUtil.EqualValue("Customer", "customer"));
            Assert.True(StringUtil.EqualValue("Customer", "customer", true));
            Assert.True(StringUtil.ListContains(new[] { "Orders", null }, "orders", true));
            Assert.True(StringUtil.ListContains(new[] { "Orders", null }, null, false));
            Assert.False(StringUtil.ListContains(new[] { "Orders" }, "orders", false));
        }

        [Fact]
        public void WhitespaceOnlyNamesCountAsEmpty()
        {
            Assert.True(StringUtil.EmptyOrSpace("  \t"));
            Assert.False(StringUtil.Empty("  "));
            Assert.False(StringUtil.NotEmptyAfterTrim(" "));
        }
    }
}
