/*
 * Builds a second company folder, PRICING, beside the shared fixture's SAMLTD company and prices
 * two items in it through Functions.AccpacCalcCustPrice. WriteView writes each view the pricing
 * reads as an XML file: a customer, its tax group, one stock item and one non-stock item, with
 * their price list, unit, cost and tax-class rows. All views are written before the system's
 * Company is set to "pricing" and Functions is initialised. Both items are priced on one Functions
 * object, so the second call also checks what carries over from the first.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Pelrobex.Connectors45.Sage300;
using Xunit;

namespace Sage300.Tests
{
    /// <summary>
    /// Joins the xUnit "Sage300" collection, whose fixture is the Sage300Company handed to the
    /// constructor; tests in one collection do not run in parallel.
    /// </summary>
    [Collection("Sage300")]
    public class CustomerPriceTests
    {
        private readonly Sage300Company _company;

        public CustomerPriceTests(Sage300Company company) { _company = company; }

        /// <summary>A view file of the stand-in: its fields, and records given as name/value pairs.</summary>
        private static void WriteView(string company, string id, string keys, string fields, params object[][] records)
        {
            // Each record is a flat array of alternating names and values, so
            // {"IDCUST","C1","CODETAXGRP","ONT"} gives two value elements. Each value carries its
            // Convert.GetTypeCode name (String, Int32, Boolean, Decimal) and its text in the
            // invariant culture, so 4m is written as "4" on any machine. An odd-length array loses
            // its last name because r.Length / 2 rounds down. The file is saved as <id>.xml.
            new XElement("view", new XAttribute("id", id), new XAttribute("keys", keys),
                fields.Split(' ').Select(f => new XElement("field", new XAttribute("name", f))),
                records.Select(r => new XElement("record", Enumerable.Range(0, r.Length / 2).Select(i => new XElement("value",
                    new XAttribute("name", r[2 * i]), new XAttribute("type", Convert.GetTypeCode(r[2 * i + 1])),
                    Convert.ToString(r[2 * i + 1], CultureInfo.InvariantCulture))))))
                .Save(Path.Combine(company, id + ".xml"));
        }

        [Fact]
        public void PriceTakesTheTaxGroupsAuthorityTheItemsTaxClassAndNoCostForANonStockItem()
        {
            // The folder is created under the fixture's store, so nothing written here changes
            // SAMLTD's view files.
            string company = Directory.CreateDirectory(Path.Combine(_company.Root, "store", "PRICING")).FullName;
            File.Copy(Path.Combine(_company.Root, "store", "SAMLTD", "CS0011.xml"), Path.Combine(company, "CS0011.xml"));
            // Customer C1 is in tax group ONT, currency CAD, location 1 and price list STD;
            // CUSTTYPE and the TAXSTTS fields are declared but given no value.
            WriteView(company, "AR0024", "IDCUST", "IDCUST CODETAXGRP CODECURN CUSTTYPE TAXSTTS1 TAXSTTS2 TAXSTTS3 TAXSTTS4 TAXSTTS5 LOCATION PRICLIST",
                new object[] { "IDCUST", "C1", "CODETAXGRP", "ONT", "CODECURN", "CAD", "LOCATION", "1", "PRICLIST", "STD" });
            // Tax type 1 of group ONT has CA as its first authority, which the test expects back
            // as TAXAUTH1.
            WriteView(company, "TX0003", "TTYPE,GROUPID", "TTYPE GROUPID AUTHORITY1 AUTHORITY2 AUTHORITY3 AUTHORITY4 AUTHORITY5",
                new object[] { "TTYPE", 1, "GROUPID", "ONT", "AUTHORITY1", "CA" });
            WriteView(company, "IC0310", "ITEMNO", "ITEMNO CATEGORY STOCKITEM WEIGHTUNIT UNITWGT WEIGHTCONV STOCKUNIT",
                new object[] { "ITEMNO", "A1", "STOCKITEM", true, "UNITWGT", 1m, "WEIGHTCONV", 1m },
                new object[] { "ITEMNO", "B1", "STOCKITEM", false, "UNITWGT", 1m, "WEIGHTCONV", 1m });
            WriteView(company, "IC0480", "CURRENCY,ITEMNO,PRICELIST", "CURRENCY ITEMNO PRICELIST DEFBUNIT",
                new object[] { "CURRENCY", "CAD", "ITEMNO", "A1", "PRICELIST", "STD", "DEFBUNIT", "EA" },
                new object[] { "CURRENCY", "CAD", "ITEMNO", "B1", "PRICELIST", "STD", "DEFBUNIT", "EA" });
            WriteView(company, "IC0750", "ITEMNO,UNIT", "ITEMNO UNIT CONVERSION",
                new object[] { "ITEMNO", "A1", "UNIT", "EA", "CONVERSION", 1m },
                new object[] { "ITEMNO", "B1", "UNIT", "EA", "CONVERSION", 1m });
            // Only A1 has a cost row, at location 1, with every cost 4; B1 has no row here at all.
            WriteView(company, "IC0290", "ITEMNO,LOCATION", "ITEMNO LOCATION STDCOST RECENTCOST COST1 COST2 AVGCOST LASTCOST",
                new object[] { "ITEMNO", "A1", "LOCATION", "1", "STDCOST", 4m, "RECENTCOST", 4m, "COST1", 4m, "COST2", 4m, "AVGCOST", 4m, "LASTCOST", 4m });
            // Under authority CA, A1 has sales tax class 2 and B1 has class 3; these are the
            // values read back as ITAXCLASS1.
            WriteView(company, "IC0330", "ITEMNO,AUTHORITY", "ITEMNO AUTHORITY SALESTAXCL",
                new object[] { "ITEMNO", "A1", "AUTHORITY", "CA", "SALESTAXCL", 2 },
                new object[] { "ITEMNO", "B1", "AUTHORITY", "CA", "SALESTAXCL", 3 });
            // OE0630 has no keys and no records, only a field list, which includes the three names
            // the test asks for back.
            WriteView(company, "OE0630", "", "CURRENCY ORDERDATE TAXGROUP CUSTTYPE CUSTNO TAXAUTH1 TAXAUTH2 TAXAUTH3 TAXAUTH4 TAXAUTH5 " +
                "CTAXCLASS1 CTAXCLASS2 CTAXCLASS3 CTAXCLASS4 CTAXCLASS5 ITEMNO CATEGORY LOCATION PRICELIST ORDERQTY ORDERUNIT ORDERWUNIT " +
                "ORDERWGHT STDCOST MOSTREC ALTCOST1 ALTCOST2 AVGCOST LASTCOST ITAXCLASS1 ITAXCLASS2 ITAXCLASS3 ITAXCLASS4 ITAXCLASS5 " +
                "ITAXINCL1 ITAXINCL2 ITAXINCL3 ITAXINCL4 ITAXINCL5 PROCESSCMD CALCPRICE");
            var system = _company.System;
            system.Company = "pricing";

            using (var functions = new Functions())
            {
                functions.Initialise(system);
                // The results come back in this order, so index 0 is TAXAUTH1, index 1 is
                // ITAXCLASS1 and index 2 is STDCOST.
                var returned = new object[] { "TAXAUTH1", "ITAXCLASS1", "STDCOST" };

                // Prices one unit of A1 for C1, with the two middle arguments null.
                var stockItem = (object[])functions.AccpacCalcCustPrice("C1", "A1", 1m, null, null, returned);
                Assert.Equal("CA", stockItem[0]);
                // Compared through Convert so the test does not depend on which numeric type the
                // class is boxed as.
                Assert.Equal(2, Convert.ToInt32(stockItem[1]));
                Assert.Equal(4m, Convert.ToDecimal(stockItem[2]));

                // the non-stock item priced next on the same object has no cost, not the stock item's
                var nonStockItem = (object[])functions.AccpacCalcCustPrice("C1", "B1", 1m, null, null, returned);
                // Class 3 comes from B1's own IC0330 row under authority CA.
                Assert.Equal(3, Convert.ToInt32(nonStockItem[1]));
                Assert.Equal(0m, Convert.ToDecimal(nonStockItem[2]));
            }
        }
    }
}
