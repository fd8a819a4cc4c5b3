/*
 * ReplaceTokens fills %1, %2 and so on from the value array, in order. A true third argument marks
 * a contextual connection string, where a token left without a value is refused.
 */
using Pelrobex.Utils;
using Xunit;

namespace Utils.Tests
{
    // External lookups fill %1, %2... of their where clause and of a contextual connection string.
    public class LookupTokenTests
    {
        [Fact]
        public void TokensTakeTheirValuesInOrder()
        {
            // Only two values are given, so %3 is left as it stands.
            Assert.Equal("KEY='A1' and CO='ACME' and X='%3'",
                StringUtils.ReplaceTokens("KEY='%1' and CO='%2' and X='%3'", new object[] { "A1", "ACME" }));
        }

        [Fact]
        public void ContextualConnectionWithoutItsValueIsRefused()
        {
            Assert.Equal("Server=s;Database=ACME", StringUtils.ReplaceTokens("Server=s;Database=%1", new object[] { "ACME" }, true));
            Assert.Throws<ReplaceTokenFormatException>(() => StringUtils.ReplaceTokens("Server=s;Database=%1", new object[0], true));
        }
    }
}
