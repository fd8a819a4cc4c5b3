/*
 * Checks how SystemImport orders and removes its views by their parent links. The indexer setter
 * places roots first and parents before their children whatever the assignment order, and it
 * replaces an existing id in place, while Remove with children set also drops every descendant.
 */
using System.Linq;
using Pelrobex.Connectors;
using Pelrobex.Resources;
using Xunit;

namespace Connectors.Tests
{
    public class SystemImportTests
    {
        private static string[] Ids(SystemImport import) => import.Records.Select(r => r.Id).ToArray();

        [Fact]
        public void IndexerPlacesRootFirstParentBeforeChildrenAndReplacesById()
        {
            var import = new SystemImport("customer", "Customer", eERPUpdateOperation.eInsert);
            import["line"] = new RecordAttributes("line", "order", "Line");
            import["order"] = new RecordAttributes("order", "header", "Order");
            import["header"] = new RecordAttributes("header", string.Empty, "Header");
            // The views were assigned child first, yet they come out root, order, line.
            Assert.Equal(new[] { "header", "order", "line" }, Ids(import));

            import["order"] = new RecordAttributes("order", "header", "Order 2");
            // Replacing an existing id keeps its position instead of moving it to the end.
            Assert.Equal(new[] { "header", "order", "line" }, Ids(import));
            Assert.Equal("Order 2", import["order"].Description);
        }

        [Fact]
        public void RemoveWithChildrenDropsEveryDescendant()
        {
            var import = new SystemImport("customer", "Customer", eERPUpdateOperation.eInsert);
            import["header"] = new RecordAttributes("header", string.Empty, "Header");
            import["order"] = new RecordAttributes("order", "header", "Order");
            import["line"] = new RecordAttributes("line", "order", "Line");
            import["note"] = new RecordAttributes("note", "header", "Note");
            import["contact"] = new RecordAttributes("contact", "customer", "Contact");

            // The contact view's parent is customer, the import's own id rather than a view, so it
            // is not a descendant of order and survives.
            Assert.True(import.Remove("order", true));
            // note, a child of header, stays, while order and its child line are gone.
            Assert.Equal(new[] { "header", "note", "contact" }, Ids(import));
            // With order already removed, the second call finds nothing and returns false.
            Assert.False(import.Remove("order", false));
        }
    }
}
