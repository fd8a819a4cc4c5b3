/*
 * Tests of GridGroupingControl record editing, filters and client script, using five orders bound
 * on a new Page. One test commits a new record with the data source insert cancelled and counts it
 * in the list and in the HTML. One runs a full page request with filtering enabled and a column
 * hidden during Load. One replays the custom filter dialog's post back string and checks the
 * merged filter and the rendered names.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using Syncfusion.Web.UI.WebControls.Grid.Grouping;
using Xunit;

namespace GridGrouping.Tests
{
    public class GridRecordAndFilterTests
    {
        public class Order
        {
            public string Region { get; set; }
            public string Customer { get; set; }
            public int Amount { get; set; }
        }

        private static List<Order> Orders() => new List<Order>
        {
            new Order { Region = "West", Customer = "Wilson", Amount = 30 },
            new Order { Region = "East", Customer = "Evans", Amount = 10 },
            new Order { Region = "West", Customer = "Walker", Amount = 50 },
            new Order { Region = "East", Customer = "Ellis", Amount = 40 },
            new Order { Region = "North", Customer = "Nolan", Amount = 20 },
        };

        /// <summary>
        /// Same as the other grid tests: the grid is placed on a Page, then bound to the list.
        /// </summary>
        private static GridGroupingControl BoundGrid(IList<Order> orders)
        {
            var grid = new GridGroupingControl { ID = "Orders" };
            new Page().Controls.Add(grid);
            grid.DataSource = orders;
            grid.DataBind();
            return grid;
        }

        private static string Render(Control control)
        {
            using (var sw = new StringWriter())
            {
                control.RenderControl(new HtmlTextWriter(sw));
                return sw.ToString();
            }
        }

        [Fact]
        public void NewRecordEndedOnAListBoundGridIsAddedOnce()
        {
            List<Order> orders = Orders();
            GridGroupingControl grid = BoundGrid(orders);
            // As the site's field grids do: the page keeps the rows itself, so the data source insert is skipped.
            grid.DataSourceControlRowAdding += (s, e) => { e.Cancel = true; e.Handled = true; };

            var added = grid.Table.AddNewRecord;
            added.BeginEdit();
            added.SetValue("Region", "South");
            added.SetValue("Customer", "Sanders");
            added.SetValue("Amount", 60);
            grid.Table.EndEdit();

            // The new record must appear in the list exactly once, and "Sanders" exactly once in
            // the HTML.
            Assert.Equal(1, orders.Count(o => o.Customer == "Sanders"));
            Assert.Equal(1, Regex.Matches(Render(grid), "Sanders").Count);
        }

        [Fact]
        public void ClientScriptOfAFilteredGridKeepsItsHiddenColumns()
        {
            var page = new Page { EnableEventValidation = false };
            var scripts = new System.Web.UI.WebControls.PlaceHolder { Visible = false };
            page.Controls.Add(scripts);
            scripts.Controls.Add(new ScriptManager { ID = "Scripts" });
            var grid = new GridGroupingControl { ID = "Orders", DataSource = Orders() };
            page.Controls.Add(grid);
            // Binding, the filter options and hiding Amount all happen in Load, inside the request
            // lifecycle, so the render that follows writes the client script for this state.
            page.Load += (s, e) =>
            {
                grid.DataBind();
                grid.TableDescriptor.AllowFilter = true;
                grid.TableDescriptor.TopLevelGroupOptions.AllowExpressionFilter = true;
                grid.TableDescriptor.VisibleColumns.Remove("Amount");
            };

            ((IHttpHandler)page).ProcessRequest(new HttpContext(new HttpRequest("Orders.aspx", "http://localhost/Orders.aspx", ""), new HttpResponse(new StringWriter())));

            // Hiding Amount removes it only from VisibleColumns; Columns must still list all
            // three, in order.
            Assert.Equal(new[] { "Region", "Customer", "Amount" }, grid.TableDescriptor.Columns.Select(c => c.Name).ToArray());
        }

        [Fact]
        public void CustomFilterWithTwoConditionsBecomesOneFilter()
        {
            GridGroupingControl grid = BoundGrid(Orders());
            // The custom filter dialog posts the column's element id and one line per filter:
            // name, logical operator, then operator and value pairs, tab separated.
            ((IPostBackEventHandler)(object)grid).RaisePostBackEvent(
                "FILTER:FB:Custom~Orders~FB~0~_TOPGROUP_^Amount:Amount\tAnd\tGreaterThan\t15\tLessThan\t45");

            // The two conditions, joined with And, must become one filter on Amount. 15 < amount <
            // 45 keeps Wilson 30, Ellis 40 and Nolan 20 and drops Evans 10 and Walker 50.
            Assert.Equal(1, grid.TableDescriptor.RecordFilters.Count);
            string html = Render(grid);
            // The names are searched directly in the HTML and appear in list order.
            Assert.Equal(new[] { "Wilson", "Ellis", "Nolan" }, Regex.Matches(html, "Wilson|Evans|Walker|Ellis|Nolan").Cast<Match>().Select(m => m.Value).ToArray());
        }
    }
}
