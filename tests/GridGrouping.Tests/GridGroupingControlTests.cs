/*
 * Tests of the Syncfusion GridGroupingControl as WebForms pages use it. Each test binds a grid to
 * five orders on a new Page, changes its grouping, sorting, filtering, paging, editing or schema,
 * renders it to HTML, and compares the group captions and customer names in rendered order.
 * RenderedRows extracts those strings with one regular expression, so the assertions follow what
 * the HTML shows rather than the grid's internal model. One test runs a whole page request to
 * check that query string values don't rebind the grid.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Syncfusion.Grouping;
using Syncfusion.Web.UI.WebControls.Grid.Grouping;
using Xunit;

namespace GridGrouping.Tests
{
    public class GridGroupingControlTests
    {
        /// <summary>
        /// Plain row type whose public properties the grid reads by name for columns, grouping,
        /// sorting and filters.
        /// </summary>
        public class Order
        {
            public Order(string region, string customer, int amount)
            {
                Region = region;
                Customer = customer;
                Amount = amount;
            }

            public string Region { get; set; }
            public string Customer { get; set; }
            public int Amount { get; set; }
        }

        /// <summary>
        /// The names RenderedRows searches for; all five differ, so each match stands for one
        /// record.
        /// </summary>
        private static readonly string[] Customers = { "Wilson", "Evans", "Walker", "Ellis", "Nolan" };

        private static List<Order> Orders() => new List<Order>
        {
            new Order("West", "Wilson", 30),
            new Order("East", "Evans", 10),
            new Order("West", "Walker", 50),
            new Order("East", "Ellis", 40),
            new Order("North", "Nolan", 20),
        };

        /// <summary>A grid on a page, bound to the list, as the WebForms pages host it.</summary>
        private static GridGroupingControl BoundGrid(IList<Order> orders)
        {
            var grid = new GridGroupingControl { ID = "Orders" };
            new Page().Controls.Add(grid);
            grid.DataSource = orders;
            grid.DataBind();
            return grid;
        }

        /// <summary>Group captions and customer names in the order the rendered HTML shows them.</summary>
        private static string[] RenderedRows(Control control)
        {
            string html;
            using (var sw = new StringWriter())
            {
                control.RenderControl(new HtmlTextWriter(sw));
                html = sw.ToString();
            }
            // Matches default captions like "East - 2 Items", custom captions like "East group of
            // 2", and any of the five names, in the order they occur in the HTML.
            return Regex.Matches(html, @"\w+ - \d+ Items|\w+ group of \d+|" + string.Join("|", Customers)).Cast<Match>().Select(m => m.Value).ToArray();
        }

        [Fact]
        public void GroupedAndSortedRecordsRenderInGroupOrder()
        {
            GridGroupingControl grid = BoundGrid(Orders());
            // Groups are ordered by region ascending (East, North, West). Within each group, the
            // descending amount sort puts Ellis (40) before Evans (10) and Walker (50) before
            // Wilson (30).
            grid.TableDescriptor.GroupedColumns.Add("Region");
            grid.TableDescriptor.SortedColumns.Add("Amount", ListSortDirection.Descending);

            Assert.Equal(new[] { "East - 2 Items", "Ellis", "Evans", "North - 1 Items", "Nolan", "West - 2 Items", "Walker", "Wilson" }, RenderedRows(grid));
        }

        [Fact]
        public void CollapsedGroupShowsOnlyItsCaption()
        {
            GridGroupingControl grid = BoundGrid(Orders());
            grid.TableDescriptor.GroupedColumns.Add("Region");
            // Groups[0] is East, the first in ascending order, so collapsing it hides Evans and
            // Ellis while its caption stays. With no sort, West keeps list order: Wilson, then
            // Walker.
            grid.Table.TopLevelGroup.Groups[0].IsExpanded = false;

            Assert.Equal(new[] { "East - 2 Items", "North - 1 Items", "Nolan", "West - 2 Items", "Wilson", "Walker" }, RenderedRows(grid));
        }

        [Fact]
        public void ExpandedGroupButtonKeepsItsDefaultImageWhenOnlyTheCollapseImageIsSet()
        {
            // Renders a grouped grid with the given collapse image and returns the src of every
            // img in order, so the full set of button images can be compared.
            string Render(string collapseImage)
            {
                GridGroupingControl grid = BoundGrid(Orders());
                grid.TableDescriptor.GroupedColumns.Add("Region");
                grid.TableDescriptor.GroupCollapseImage = collapseImage;
                using (var sw = new StringWriter())
                {
                    grid.RenderControl(new HtmlTextWriter(sw));
                    return string.Join(" ", Regex.Matches(sw.ToString(), "<img[^>]*src=\"([^\"]*)\"").Cast<Match>().Select(m => m.Groups[1].Value));
                }
            }

            // Every group is expanded, so the image list must be identical whether or not a
            // collapse image is set.
            Assert.Equal(Render(string.Empty), Render("plus.gif"));
        }

        [Fact]
        public void RecordFilterHidesRecordsThatFailIt()
        {
            GridGroupingControl grid = BoundGrid(Orders());
            // Only amounts above 25 remain, in list order: Wilson 30, Walker 50, Ellis 40. Evans
            // 10 and Nolan 20 are hidden.
            grid.TableDescriptor.RecordFilters.Add("Amount", new FilterCondition(FilterCompareOperator.GreaterThan, "25"));

            Assert.Equal(new[] { "Wilson", "Walker", "Ellis" }, RenderedRows(grid));
        }

        [Fact]
        public void AddNewRecordEditedAndEndedJoinsTheTable()
        {
            // Bound to a DataTable with two string columns. The new record must end up as a second
            // row in this table and in the render, even though the data source control insert is
            // cancelled.
            var orders = new System.Data.DataTable();
            orders.Columns.Add("Region");
            orders.Columns.Add("Customer");
            orders.Rows.Add("West", "Wilson");
            var grid = new GridGroupingControl { ID = "Orders" };
            new Page().Controls.Add(grid);
            grid.DataSource = orders;
            grid.DataBind();
            // As the site's field grids do: the page keeps the rows itself, so the data source insert is skipped.
            grid.DataSourceControlRowAdding += (s, e) => { e.Cancel = true; e.Handled = true; };

            // AddNewRecord is the grid's pending new row: BeginEdit opens it, SetValue fills
            // fields by column name, and Table.EndEdit commits it.
            var added = grid.Table.AddNewRecord;
            added.BeginEdit();
            added.SetValue("Region", "North");
            added.SetValue("Customer", "Nolan");
            grid.Table.EndEdit();

            Assert.Equal(new[] { "Wilson", "Nolan" }, orders.Rows.Cast<System.Data.DataRow>().Select(r => (string)r["Customer"]).ToArray());
            Assert.Equal(new[] { "Wilson", "Nolan" }, RenderedRows(grid));
        }

        [Fact]
        public void SchemaWrittenToXmlGivesAFreshGridTheColumnsSortingGroupingAndOptions()
        {
            // What SaveViewState writes and LoadViewState applies on a post back (WriteXmlSchema / ApplyXmlSchema).
            GridGroupingControl grid = BoundGrid(Orders());
            // Columns are added explicitly (Customer with header Buyer and width 120, then
            // Region), so their order and settings can be checked after the round trip.
            grid.TableDescriptor.Columns.Add(new GridColumnDescriptor("Customer", "Customer", "Buyer") { Width = 120 });
            grid.TableDescriptor.Columns.Add(new GridColumnDescriptor("Region"));
            grid.TableDescriptor.GroupedColumns.Add("Region");
            grid.TableDescriptor.SortedColumns.Add("Customer", ListSortDirection.Descending);
            grid.TableDescriptor.AllowRemove = false;
            // {Category} and {RecordCount} are filled in for each group, giving captions like
            // "East group of 2".
            grid.TableDescriptor.ChildGroupOptions.CaptionText = "{Category} group of {RecordCount}";
            var xml = new StringWriter();
            // Disposing the XmlTextWriter flushes the schema into the StringWriter before it is
            // read.
            using (var xw = new XmlTextWriter(xml))
                grid.WriteXmlSchema(xw);

            // A newly bound grid with default settings plays the grid rebuilt on a post back, so
            // everything asserted below comes from the applied schema.
            GridGroupingControl postedBack = BoundGrid(Orders());
            postedBack.ApplyXmlSchema(new XmlTextReader(new StringReader(xml.ToString())));

            GridTableDescriptor td = postedBack.TableDescriptor;
            Assert.Equal(new[] { "Customer", "Region" }, td.Columns.Select(c => c.Name).ToArray());
            Assert.Equal("Buyer", td.Columns["Customer"].HeaderText);
            Assert.Equal(120, td.Columns["Customer"].Width);
            Assert.False(td.AllowRemove);
            // Customer descending within each group puts Evans before Ellis and Wilson before
            // Walker; the captions use the restored caption text.
            Assert.Equal(new[] { "East group of 2", "Evans", "Ellis", "North group of 1", "Nolan", "West group of 2", "Wilson", "Walker" }, RenderedRows(postedBack));
        }

        /// <summary>
        /// Select methods for the ObjectDataSource controls below, which find them by name on this
        /// type.
        /// </summary>
        public static List<Order> SelectOrders() => Orders();

        public static List<Order> SelectNoOrders() => new List<Order>();

        [Fact]
        public void RequestNamingAnotherDataSourceLeavesTheGridOnItsOwn()
        {
            var page = new Page { EnableEventValidation = false };
            // The ScriptManager sits in an invisible placeholder, so it is on the page but its
            // output is not rendered.
            var scripts = new PlaceHolder { Visible = false };
            page.Controls.Add(scripts);
            scripts.Controls.Add(new ScriptManager { ID = "Scripts" });
            page.Controls.Add(new ObjectDataSource(typeof(GridGroupingControlTests).AssemblyQualifiedName, nameof(SelectOrders)) { ID = "OrdersDS" });
            page.Controls.Add(new ObjectDataSource(typeof(GridGroupingControlTests).AssemblyQualifiedName, nameof(SelectNoOrders)) { ID = "OtherDS" });
            var grid = new GridGroupingControl { ID = "Orders", DataSourceID = "OrdersDS" };
            page.Controls.Add(grid);

            ((IHttpHandler)page).ProcessRequest(new HttpContext(new HttpRequest("Orders.aspx", "http://localhost/Orders.aspx", "OrdersDataSourceID=OtherDS&OrdersDataMember=Other"), new HttpResponse(new StringWriter())));

            // The query string names OtherDS and a data member for the grid with ID Orders. The
            // grid must keep its own DataSourceID and empty DataMember and render all five
            // customers from OrdersDS.
            Assert.Equal("OrdersDS", grid.DataSourceID);
            Assert.Equal("", grid.DataMember);
            Assert.Equal(Customers, RenderedRows(grid));
        }

        [Fact]
        public void PagingRendersOnlyTheCurrentPage()
        {
            GridGroupingControl grid = BoundGrid(Orders());
            grid.TableDescriptor.SortedColumns.Add("Customer");
            // Customers sorted by name are Ellis, Evans, Nolan, Walker, Wilson. With two per page,
            // page 2 holds Nolan and Walker, so CurrentPage counts from 1.
            grid.PageSize = 2;
            grid.CurrentPage = 2;

            Assert.Equal(new[] { "Nolan", "Walker" }, RenderedRows(grid));
        }
    }
}
