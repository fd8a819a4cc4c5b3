// The chat tools' catalogues of the transform and IO controller setups (096's embedded transforms.json and
// io-controllers.json): a setup is found by any of its names, its enum properties list their values, the reader types
// come from the reader setups, a property value given by name is turned into its number, and the guides load by folder.
using System.Linq;
using System.Text.Json;
using Pelrobex.Chat.Tools;
using Pelrobex.Chat.Tools.Tools;
using Xunit;

namespace ChatOrchestrator.Tests
{
    public class PropertyMetadataToolsTests
    {
        [Fact]
        public void SetupsAnswerFromTheCataloguesByAnyOfTheirNames()
        {
            var tools = new PropertyMetadataTools(null);

            JsonElement reader = JsonDocument.Parse(tools.GetTransformProperties("csvreader")).RootElement;
            Assert.Equal("CSVReaderTransformSetup", reader.GetProperty("className").GetString());
            JsonElement readerType = Find(reader, "readertype");
            Assert.Equal("1", readerType.GetProperty("defaultValue").GetString());
            Assert.Contains("1=eCSVReader", readerType.GetProperty("values").EnumerateArray().Select(v => v.GetString()));

            JsonElement file = JsonDocument.Parse(tools.GetIOControllerProperties("eFileController")).RootElement;
            Assert.Equal("FileIOControllerSetup", file.GetProperty("className").GetString());
            Assert.Equal("utf-8", Find(file, "encoding").GetProperty("defaultValue").GetString());
            Assert.Contains("HttpControllerSetup", JsonDocument.Parse(tools.GetIOControllerProperties("NoSuch")).RootElement.GetProperty("available").EnumerateArray().Select(v => v.GetString()));

            Assert.Contains("\"name\":\"JSONReader\"", tools.ListReaderTypes());
            Assert.Equal(("1", (string)null), (PropertyMetadataProvider.NormaliseEnumValue("transform", "readertype", "ecsvreader").Value,
                PropertyMetadataProvider.NormaliseEnumValue("transform", "readertype", "ecsvreader").Error));
            Assert.Contains("Valid values:", PropertyMetadataProvider.NormaliseEnumValue("transform", "readertype", "Spreadsheet").Error);

            Assert.Contains("Guides in 'integrations'", new GuideTools().LoadGuide("integrations"));
        }

        private static JsonElement Find(JsonElement setup, string xmlAttribute)
            => setup.GetProperty("properties").EnumerateArray().Single(p => p.GetProperty("xmlAttribute").GetString() == xmlAttribute);
    }
}
