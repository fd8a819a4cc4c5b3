/*
 * Test page that builds its dynamic UI into a placeholder at PreInit on every request. On a button
 * click it shows a value read back through the same GridService instance, HTML-encoded, in a
 * label.
 */
using Pelrobex.IManWebUI.Controls;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Windows.Forms.Grid.Grouping;
using Syncfusion.GridHelperClasses;
using iMan.DataServices.CoreBase;
using Pelrobex.Resources;
using iMan.DataServices.Entity.DataModels;
using iMan.DataServices.JSON;
using Pelrobex.Utils.Data.Search;
using Pelrobex.Utils.Data.Search.Models;
using Pelrobex.JobDefinition;

namespace Pelrobex.IManWebUI.Test
{
    public partial class TextBoxTest : System.Web.UI.Page
	{
        GridService _gridService = new GridService();

        protected override void OnPreInit(EventArgs e)
        {
            base.OnPreInit(e);

            // This runs on every request, post-backs included, so the dynamic controls exist again
            // before view state and posted data are loaded into them.
            _gridService.CreateUIDyn(DynUIPlaceholder); 
        }

        protected void DynUIBtn_Click(object sender, EventArgs e)
        {
            DynUIValue.Text = HttpUtility.HtmlEncode(_gridService.GetValue("DynamicTextBox"));
        }
    }
}
