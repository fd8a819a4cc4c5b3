/*
 * Checks that SageAccpacMetaDataExtender, given the shared company's system and import type "10",
 * describes the AR0024 customer record and its fields from the company's view file.
 */
using System.Linq;
using Pelrobex.Connectors45.Sage300;
using Xunit;

namespace Sage300.Tests
{
    [Collection("Sage300")]
    public class MetaDataExtenderTests
    {
        private readonly Sage300Company _company;

        public MetaDataExtenderTests(Sage300Company company) { _company = company; }

        [Fact]
        public void ImportRecordsTakeTheirDescriptionsFromTheCompanysViews()
        {
            using (var extender = new SageAccpacMetaDataExtender())
            {
                extender.ConnectorSettings = _company.System;
                extender.ImportType = "10";

                // Single throws unless exactly one AR0024 record is under import "10".
                var customers = extender.MetaDataDocument["10"].Single(r => r.Id == "AR0024");
                Assert.Equal("Customers", customers.Description);
                Assert.Equal("Customer Name", customers.Fields.Single(f => f.Id == "NAMECUST").Description);
                // a field the view lacks keeps its id
                Assert.Equal("CUSTTYPE", customers.Fields.Single(f => f.Id == "CUSTTYPE").Description);
            }
        }
    }
}
