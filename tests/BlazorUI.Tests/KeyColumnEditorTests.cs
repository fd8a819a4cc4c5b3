// The key column editors of the tiered lookup key dialog: 047's EditFormControl renders an editor per
// key column from its key definition; what is typed lands in the key's KeyNMin/KeyNMax that the save sends.
using Bunit;
using Pelrobex.Data.Model.Lookups;
using Pelrobex.IManWebUI.Blazor.Pages.Setup;
using Pelrobex.Resources;
using Xunit;

namespace BlazorUI.Tests
{
    public sealed partial class PageTests
    {
        [Fact]
        public void KeyDialogWritesAnExactKeyToItsMinimumAndARangeToItsMinimumAndMaximum()
        {
            // a stored key (Id 7, not a column number) with a range already set in column 2
            var key = new LookupKeyDto { Id = 7, LookupId = "TAX", Key1Min = "FR", Key2Min = 5m, Key2Max = 8m };
            var dialog = _bunit.Render<EditFormControl>(p => p.Add(f => f.LookupKey, key)
                .Add(f => f.LookupKey1Definition, new LookupKeyDefinitionDto { KeyName = "Country" })
                .Add(f => f.LookupKey2Definition, new LookupKeyDefinitionDto
                {
                    KeyName = "Amount", LookupKeyType = LookupKeyType.Range, LookupKeyValueType = IntManFieldTypeEnum.eDecimal
                }));

            var columns = dialog.FindAll("div.edit-control");
            Assert.Equal(2, columns.Count);
            Assert.Equal("FR", columns[0].QuerySelector("input[type=text]")!.GetAttribute("value"));
            var bounds = columns[1].QuerySelectorAll("input[type=number]");
            Assert.Equal(new[] { "5", "8" }, bounds.Select(b => b.GetAttribute("value")));

            dialog.FindAll("div.edit-control")[0].QuerySelector("input")!.Change("GB");
            dialog.FindAll("div.edit-control")[1].QuerySelectorAll("input")[0].Change("10");
            dialog.FindAll("div.edit-control")[1].QuerySelectorAll("input")[1].Change("20");

            Assert.Equal("GB", key.Key1Min.Value);
            Assert.Equal(string.Empty, key.Key1Max.Value);
            Assert.Equal(10m, key.Key2Min.Value);
            Assert.Equal(20m, key.Key2Max.Value);
            Assert.Equal(string.Empty, key.Key3Min.Value);
        }
    }
}
