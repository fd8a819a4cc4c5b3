/*
 * A test page for the text box collection control. It binds two sample items on the first request,
 * and the post button lists each item's id and current value in a label.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Linq;
using Pelrobex.IManWebUI.Controls;
using IManWebUI = Pelrobex.IManWebUI.Resources;
using Pelrobex.Resources;
using Pelrobex.Utils;

namespace Pelrobex.IManWebUI.Test
{
    public partial class TextBoxCollectionTest : Page
    {
        #region private fields
        /// <summary>
        /// Casts the base master page to TestHarness; a master of any other type throws
        /// InvalidCastException when this is read.
        /// </summary>
        public TestHarness Master => (TestHarness)base.Master;
        #endregion

        #region private methods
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
            // Each entry becomes "id-value", joined with commas. For example, unchanged items give
            // "id_1-Custom_Parameter_1, id_2-Custom Parameter 2".
            ValueLabel.Text = string.Join(", ", TextBoxCollectionCtl.DataSource.Select(i => i.Id + "-" + i.Value).ToArray());
        }
        #endregion

        #region protected properties
        /// <summary>
        /// A static property that builds a new list on every read, so edits to one result never
        /// reach the next.
        /// </summary>
        protected static List<TextBoxCollectionItem> Items
        {
            get
            {
                return new List<TextBoxCollectionItem>
                {
                    new TextBoxCollectionItem
                    {
                        Id = "id_1",
                        Value = "Custom_Parameter_1"
                    },
                    new TextBoxCollectionItem
                    {
                        Id = "id_2",
                        Value = "Custom Parameter 2"
                    }
                };
            }
        }
        #endregion
    }
}
