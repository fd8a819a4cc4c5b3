/*
 * Drives the Syncfusion grid grouping control and its pager in-process, with no web server. The
 * controls are placed on a bare Page and bound to in-memory Product lists, then rendered,
 * round-tripped through view state, or run through a hand-built HttpContext request. The tests
 * cover a null price opened in a numeric editor, localization keys under Turkish culture, a pager
 * item restored from view state, and on-demand paging after the last page's rows are removed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Syncfusion.Web.UI.WebControls.Grid.Grouping;
using Xunit;

namespace GridGrouping.Tests
{
    public class GridEditorAndPagerTests
    {
        public class Product
        {
            public string Name { get; set; }
            public double? Price { get; set; }
        }

        /// <summary>
        /// Names run "Product1" to "ProductN" and each price equals its index, so Products(2) gives
        /// Product1 at 1 and Product2 at 2.
        /// </summary>
        private static List<Product> Products(int count) =>
            Enumerable.Range(1, count).Select(i => new Product { Name = "Product" + i, Price = i }).ToList();

        [Fact]
        public void RecordWithoutPriceOpensInNumericEditor()
        {
            var products = Products(2);
            // The first record has no price, so the NumericUpDown editor that BeginEdit opens
            // below starts on a null value.
            products[0].Price = null;
            var grid = new GridGroupingControl { ID = "Products" };
            new Page { EnableEventValidation = false }.Controls.Add(grid);
            grid.DataSource = products;
            grid.DataBind();
            grid.TableDescriptor.Columns["Price"].Appearance.AnyRecordFieldCell.CellType = "NumericUpDown";
            grid.Table.Records[0].SetCurrent();
            // The record is made current and put into edit mode, and rendering must then still
            // succeed and contain its name.
            grid.Table.Records[0].BeginEdit();

            using (var sw = new StringWriter())
            {
                grid.RenderControl(new HtmlTextWriter(sw));
                Assert.Contains("Product1", sw.ToString());
            }
        }

        [Fact]
        public void ScriptKeysOfLocalizedStringsAreTheSameUnderTurkishCulture()
        {
            // The thread's culture is saved here and restored in finally, so other tests that run
            // on this thread do not see tr-TR.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("tr-TR");
            try
            {
                // What the grid hands its client script as localizedstrings.
                IDictionary<string, string> strings = new GridGroupingControl { ID = "Products" }.TableDescriptor.Localization.ConvertToJson();

                // Under tr-TR, lowercasing "I" gives the dotless ı, so a key lowercased by culture
                // would not match; the key must keep the ASCII spelling.
                Assert.Contains("ilistexception", strings.Keys);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void EditUpdatePagerItemComesBackFromViewState()
        {
            // What GridPager's SaveViewState writes and its LoadViewState reads on a post back.
            var items = new GridPagerItemCollection(new GridPager());
            ((IStateManager)items).TrackViewState();
            // Tracking starts before the item is added, because an IStateManager only writes
            // changes made while tracking to its saved state.
            items.Add(new EditUpdateGridPagerItem { EnableEdit = true });
            object state = ((IStateManager)items).SaveViewState();

            var postedBack = new GridPagerItemCollection(new GridPager());
            ((IStateManager)postedBack).TrackViewState();
            ((IStateManager)postedBack).LoadViewState(state);

            // The restored collection must hold exactly one item, of the same type and with
            // EnableEdit still true.
            Assert.True(Assert.IsType<EditUpdateGridPagerItem>(Assert.Single(postedBack)).EnableEdit);
        }

        [Fact]
        public void PagerOnLastPageSettlesWhenItsRowsAreDeleted()
        {
            // A page with a ScriptManager, an on-demand grid and its pager, run through a request.
            var page = new Page { EnableEventValidation = false };
            // The ScriptManager sits in an invisible placeholder, so it is on the page during the
            // request but is not rendered.
            var scripts = new PlaceHolder { Visible = false };
            page.Controls.Add(scripts);
            scripts.Controls.Add(new ScriptManager { ID = "Scripts" });
            var grid = new GridGroupingControl { ID = "Products" };
            page.Controls.Add(grid);
            var pager = new GridPager { ID = "Pager", PagingControlID = "Products" };
            page.Controls.Add(pager);
            var products = Products(40);
            // Counts data source loads. More than ten throws, so a pager that keeps reloading
            // fails the test instead of looping.
            int loads = 0;
            IPagingContainer container = grid;
            container.IsPagingOnDemand = true;
            // The total is read live from the list, so after RemoveRange the pager sees 30 rows
            // instead of 40.
            container.OnDemandTotalRowCount += (s, e) => e.TotalRowCount = products.Count;
            container.OnDemandDataSourceLoad += (s, e) =>
            {
                if (++loads > 10)
                    throw new InvalidOperationException("The pager keeps asking for the same page.");
                // Serves one page, skipping PagedRows rows and then taking MaximumRows rows.
                e.PagedDataSource = products.Skip(e.PagedRows).Take(e.MaximumRows).ToList();
            };
            grid.DataSource = products.Take(10).ToList();
            ((IHttpHandler)page).ProcessRequest(new HttpContext(new HttpRequest("Products.aspx", "http://localhost/Products.aspx", ""), new HttpResponse(new StringWriter())));
            // With 40 rows at 10 a page, this call shows the last page, rows 31 to 40.
            pager.SetPagingParameters(30, 10, true);

            // The last page's rows are deleted, leaving 30 rows, and the page is shown again.
            products.RemoveRange(30, 10);
            // The counter is reset so only the loads made by the second call are counted.
            loads = 0;
            pager.SetPagingParameters(30, 10, true);

            // At least one reload must happen, but no more than ten, which shows the pager settled
            // instead of repeating the request.
            Assert.InRange(loads, 1, 10);
        }
    }
}
