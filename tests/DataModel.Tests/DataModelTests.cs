/*
 * Checks two parts of the data model. The first is the default mail port and the implicit-TLS
 * choice for a server type and protocol. The second is that a lookup key's VariantObject value
 * comes back from a System.Text.Json round trip with the same type and value. A number, text, text
 * made of digits and dates are each serialised and read back, the dates under a time zone other
 * than UTC.
 */
using System;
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
        /// <summary>
        /// The four cases cover each server type with a secured and an unsecured protocol.
        /// </summary>
        [Theory]
        [InlineData(EMailServerType.POP3, PopServerProtocol.TLSPOP3, 995)]
        [InlineData(EMailServerType.IMAP, PopServerProtocol.TLS, 993)]
        [InlineData(EMailServerType.POP3, PopServerProtocol.POP3, 110)]
        [InlineData(EMailServerType.IMAP, PopServerProtocol.Unsecured, 143)]
        public void DefaultMailPortFollowsServerTypeAndProtocol(EMailServerType type, PopServerProtocol protocol, int port)
        {
            Assert.Equal(port, EMailServerPorts.Default(type, protocol));
        }

        [Theory]
        [InlineData(EMailServerType.POP3, PopServerProtocol.TLS, true)]
        [InlineData(EMailServerType.IMAP, PopServerProtocol.Unsecured, false)]
        public void ImplicitTlsFollowsTheProtocol(EMailServerType type, PopServerProtocol protocol, bool implicitTls)
        {
            Assert.Equal(implicitTls, EMailServerPorts.UsesImplicitTls(type, protocol));
        }

        [Fact]
        public void LookupValueSurvivesTheJsonRoundTrip()
        {
            var number = new LookupKeyDefinitionDto { LookupValue = new VariantObject(12) };
            var text = new LookupKeyDefinitionDto { LookupValue = new VariantObject("ABC") };

            var numberBack = JsonSerializer.Deserialize<LookupKeyDefinitionDto>(JsonSerializer.Serialize(number));
            var textBack = JsonSerializer.Deserialize<LookupKeyDefinitionDto>(JsonSerializer.Serialize(text));

            Assert.Equal(new VariantObject(12), numberBack.LookupValue);
            Assert.Equal(new VariantObject("ABC"), textBack.LookupValue);
        }

        [Fact]
        public void LookupDateSurvivesTheJsonRoundTripOutsideUtc()
        {
            // TimeZoneInfo.Local reads TZ again once its cache is cleared.
            string zone = Environment.GetEnvironmentVariable("TZ");
            // A zone offset from UTC, so any conversion to or from UTC along the way would move
            // the clock time and fail the check.
            Environment.SetEnvironmentVariable("TZ", "America/New_York");
            TimeZoneInfo.ClearCachedData();
            try
            {
                // One Local and one Unspecified date, both with milliseconds. DateTime equality
                // compares ticks only, so Kind may change but the clock time to the millisecond
                // must not.
                foreach (var date in new[] { new DateTime(2024, 1, 31, 13, 45, 0, 250, DateTimeKind.Local), new DateTime(2024, 1, 31, 13, 45, 0, 250) })
                {
                    var dto = new LookupKeyDefinitionDto { LookupValue = new VariantObject(date) };
                    var back = JsonSerializer.Deserialize<LookupKeyDefinitionDto>(JsonSerializer.Serialize(dto));
                    Assert.Equal(date, back.LookupValue.Value);
                }
            }
            finally
            {
                // Restores the previous zone, removing TZ if it was unset, and clears the cache
                // again so later tests see that zone.
                Environment.SetEnvironmentVariable("TZ", zone);
                TimeZoneInfo.ClearCachedData();
            }
        }

        [Fact]
        public void LookupTextOfDigitsStaysTextThroughTheJsonRoundTrip()
        {
            var code = new LookupKeyDefinitionDto { LookupValue = new VariantObject((object)"00123") };

            var codeBack = JsonSerializer.Deserialize<LookupKeyDefinitionDto>(JsonSerializer.Serialize(code));

            // Read back as the number 123, the value would lose its leading zeros and the two
            // values would differ.
            Assert.Equal(new VariantObject((object)"00123"), codeBack.LookupValue);
        }
    }
}
