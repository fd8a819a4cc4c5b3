/*
 * On first load, shows a saved transform definition's transaction identifier in the drop-down, or
 * applies defaults when no definition exists.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Syncfusion.Web.UI.WebControls.Grid.Grouping;

namespace Pelrobex.IManWebUI
{
    public partial class SortTransform : Pelrobex.IManWebUI.TransformPageUserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Skipped on postback so the user's posted drop-down choice is not overwritten.
            if (!IsPostBack)
            {
                if (null == me.TransformDef)
                    me.SetDefaults();
                else
                {
                    // The stored identifier is mapped to a list position so the saved choice
                    // appears selected.
                    TransactionIdentifierDropDown.SelectedIndex = GetTransactionIdentifierDropDownIndex(me.TransformDef.TransactionIdentifier);
                }
            }
        }
    }
}
