// The connector's filter translation into Intacct's query filter, as its lookups (the exchange rate writer's among them)
// send it: quoted values joined by AND.
using Pelrobex.Connectors.Intacct;
using Xunit;

namespace Intacct.Tests
{
    public class IntacctQueryTranslatorTests
    {
        [Fact]
        public void TwoQuotedConditionsBecomeTwoEqualToFiltersUnderAnd()
        {
            string filter = new IntacctQueryTranslator().TranslateFilter("TYPENAME = 'Daily Rate' AND FROM_CURRENCY = 'USD'");

            Assert.Equal("<and><equalto><field> TYPENAME </field><value> Daily Rate </value></equalto>" +
                "<equalto><field> FROM_CURRENCY </field><value> USD </value></equalto></and>", filter);
        }

        [Fact]
        public void DoubledApostropheInAQuotedValueBecomesOneApostrophe()
        {
            string filter = new IntacctQueryTranslator().TranslateFilter("TYPENAME = 'Bob''s Rate' AND FROM_CURRENCY = 'USD'");

            Assert.Equal("<and><equalto><field> TYPENAME </field><value> Bob&apos;s Rate </value></equalto>" +
                "<equalto><field> FROM_CURRENCY </field><value> USD </value></equalto></and>", filter);
        }
    }
}
