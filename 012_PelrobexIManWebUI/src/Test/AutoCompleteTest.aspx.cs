/*
 * A test page binds itself on every request and offers two fixed sets of autocomplete items, plus
 * a constant value string, for its controls to use. Items1 and Items2 each hold five items: two
 * with an empty Category and three spread over "Category 1" and "Category 2". The post button
 * copies the value of each autocomplete control into its own label.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections.Generic;
using Pelrobex.Utils.UriSchemes;
using Pelrobex.IManWebUI;
using Pelrobex.Utils;
using Pelrobex.IManWebUI.Controls;
using System.Web.Script.Serialization;

namespace Pelrobex.IManWebUI.Test
{
    public partial class AutoCompleteTest : Page
    {
        private const string CHK_CTL_ID = "checkBoxUICtl";

        protected void Page_Init(object sender, EventArgs e)
        {

        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Page.DataBind binds the page and every child control. Because it also runs on
            // postbacks, binding expressions are re-evaluated on each request.
            DataBind();
        }

        protected void Page_PreRender(object sender, EventArgs e)
        {
        }

        protected void PostBtn_Click(object sender, EventArgs e)
        {
            // Click handlers run after Page_Load, so these values are read after this request's
            // DataBind has already run.
            ValueLabel1.Text = AutoCompletCtl1.Value;
            ValueLabel2.Text = AutoCompletCtl2.Value;
        }

        protected string ItemValue
        {
            get
            {
                return "Value";
            }
        }

        protected List<AutoCompleteItem> Items1
        {
            get
            {
                // A new list is built on every read, so callers never share or change a cached
                // instance.
                return new List<AutoCompleteItem>
                {
                  new AutoCompleteItem { Category = "", Label = "Label1" },
                  new AutoCompleteItem {Category  = "", Label = "Label2" },
                  new AutoCompleteItem { Category = "Category 1", Label = "Label3" },
                  new AutoCompleteItem {Category  = "Category 1", Label = "Label4" },
                  new AutoCompleteItem { Category = "Category 2", Label = "Label5" }
                };
            }
        }

        protected List<AutoCompleteItem> Items2
        {
            get
            {
                // Same shape as Items1, but the labels carry an "Itm2-" prefix, which keeps the
                // two lists apart in the output.
                return new List<AutoCompleteItem>
                {
                    new AutoCompleteItem { Category = "", Label = "Itm2-Label1" },
                    new AutoCompleteItem {Category  = "", Label = "Itm2-Label2" },
                    new AutoCompleteItem { Category = "Category 1", Label = "Itm2-Label3" },
                    new AutoCompleteItem {Category  = "Category 1", Label = "Itm2-Label4" },
                    new AutoCompleteItem { Category = "Category 2", Label = "Itm2-Label5" }
                };
            }

        }
    }
}
