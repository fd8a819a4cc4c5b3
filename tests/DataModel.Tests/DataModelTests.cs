using System.Text.Json;
using Pelrobex.Data.Model;
using Pelrobex.Data.Model.Lookups;
using Pelrobex.Data.Model.Pop;
using Pelrobex.Resources;
using Xunit;

namespace DataModel.Tests
{
    public class DataModelTests
    {
        [Theory]
        [InlineData(EMailServerType.POP3, PopServerProtocol.TLSPOP3, 995)]
        [InlineData(EMailServerType.IMAP, PopServerProtocol.TLS, 993)]
        [InlineData(EMailServerType.POP3, PopServerProtocol.POP3, 110)]
        [InlineData(EMailServerType.IMAP, PopServerProtocol.Unsecured, 143)]
        public void DefaultMailPortFollowsServerTypeAndProtocol(EMailServerType type, PopServerProtocol protocol, int port)
        {
            // Each row pins one pair: POP3 and IMAP each have a TLS and a plain default port.
            Assert.Equal(port, EMailServerPorts.Default(type, protocol));
        }

        [Fact]
        public void LookupValueSurvivesTheJsonRoundTrip()
        {
            // A number and a text value are both written, so each kind must come back as itself.
            var number = new LookupKeyDefinitionDto { LookupValue = new VariantObject(12) };
            var text = new LookupKeyDefinitionDto { LookupValue = new VariantObject("ABC") };

            var numberBack = JsonSerializer.Deserialize<LookupKeyDefinitionDto>(JsonSerializer.Serialize(number));
            var textBack = JsonSerializer.Deserialize<LookupKeyDefinitionDto>(JsonSerializer.Serialize(text));

            Assert.Equal(new VariantObject(12), numberBack.LookupValue);
            Assert.Equal(new VariantObject("ABC"), textBack.LookupValue);
        }

        [Fact]
        public void LookupTextOfDigitsStaysTextThroughTheJsonRoundTrip()
        {
            // The cast picks the object overload of the constructor. Digits held as text must come
            // back as the text "00123", not as a number that would drop the leading zeros.
            var code = new LookupKeyDefinitionDto { LookupValue = new VariantObject((object)"00123") };

            var codeBack = JsonSerializer.Deserialize<LookupKeyDefinitionDto>(JsonSerializer.Serialize(code));

            Assert.Equal(new VariantObject((object)"00123"), codeBack.LookupValue);
        }
    }
}
