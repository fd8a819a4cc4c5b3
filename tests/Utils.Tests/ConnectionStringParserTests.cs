using Pelrobex.Utils;
using Xunit;

namespace Utils.Tests
{
    // Connection strings and header lists are split into key/value tokens and read back by key name.
    public class ConnectionStringParserTests
    {
        [Fact]
        public void SpacesAroundKeysAreNotPartOfTheKey()
        {
            var tokens = "Data Source = db1; Initial Catalog = sales ;User Id=sa".ParseStringIntoTokens();

            Assert.Equal("db1", tokens["Data Source"]);
            Assert.Equal("sales", tokens["Initial Catalog"]);
            Assert.Equal("sa", tokens["User Id"]);
        }
    }
}
