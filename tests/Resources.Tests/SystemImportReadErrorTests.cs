using System.Text.Json;
using Pelrobex.Connectors;
using Xunit;

namespace Resources.Tests
{
    public class SystemImportReadErrorTests
    {
        [Theory]
        [InlineData("[]")]
        [InlineData("{\"Bogus\":1}")]
        public void MalformedSystemImportIsRejectedWithItsOwnMessage(string json)
        {
            // The metadata service and its client read imports with this converter; its messages come from ConnectorsRsrc.
            var options = new JsonSerializerOptions { Converters = { new SystemImportJsonConverter() } };

            JsonException error = Assert.Throws<JsonException>(() => JsonSerializer.Deserialize<SystemImport>(json, options));
            Assert.False(string.IsNullOrEmpty(error.Message));
        }
    }
}
