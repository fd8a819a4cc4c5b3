/*
 * A test page for the selectable list control. It binds sample items on the first request, and the
 * post button writes each item's id, text and enabled state to a label.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Linq;
using System.Web.UI.WebControls;
using Pelrobex.IManWebUI.Controls;

namespace Pelrobex.IManWebUI.Test
{
    public partial class SelectableListTest : Page
    {
        protected void Page_Init(object sender, EventArgs e) { }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack == true)
            {
                DataBind();
            }
        }

        protected void Page_PreRender(object sender, EventArgs e) { }

        protected void PostBtn_Click(object sender, EventArgs e)
        {
            // Each item becomes "id-text-enabled", joined with commas. For example, an unchanged
            // third item gives "third-item-Third Item-False".
            ValueLabel.Text = string.Join(", ", SelectableListCtl.DataSource.Select(i => i.Id + "-" + i.Text + "-" + i.Enabled.ToString()).ToArray());
        }

        /// <summary>
        /// A new list is built on every read. It covers an item with a description, two checked
        /// items and one disabled item.
        /// </summary>
        protected List<SelectableListItem> Items
        {
            get
            {
                return new List<SelectableListItem>
                {
                    new SelectableListItem
                    {
                        Id = "first-item",
                        Description = "With a description",
                        Text = "First Item"
                    },
                    new SelectableListItem
                    {
                        Id = "second-item",
                        Text = "Second Item",
                        Checked = true
                    },
                    new SelectableListItem
                    {
                        Id = "third-item",
                        Text = "Third Item",
                        Checked = true,
                        Enabled = false
                    }
                };
            }
        }
    }
}
