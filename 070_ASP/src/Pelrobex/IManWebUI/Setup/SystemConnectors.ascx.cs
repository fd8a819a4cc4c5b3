/*
 * Takes the value the base class reads for a grid edit cell, runs it through
 * CommonUtils.EncrptiorDecryptor with the global system key, and returns the result.
 */
using System;
using System.Data.SqlTypes;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Syncfusion.Web.UI.WebControls.Grid.Grouping;
using Pelrobex.Utils.Entities;
using RMNC.Utils;
using RMNC.Utils.Common;
using Pelrobex.IManWebUI.Setup.Controls;


namespace Pelrobex.IManWebUI.Setup
{
    public partial class SystemConnectors : SystemConnectorBase
    {
        /// <summary>
        /// Empty handler, so no work is done at page load here.
        /// </summary>
        protected void Page_Load(Object sender, EventArgs e)
        {
        }

        public override String GetEncryptedValue(String fieldName, GridFormEditCell cell)
        {
            var fieldvalue = base.GetEncryptedValue(fieldName, cell);
            // The false flag picks the helper's mode, and callers get the helper's output in place
            // of the base value.
            var finalValue = CommonUtils.EncrptiorDecryptor(GlobalSettings.SystemKeyHex, fieldvalue, false);

            return finalValue;
        }
    }
}
