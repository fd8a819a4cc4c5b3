/*
 * A test page builds a hidden-field control through the dynamic UI factory on every request. It
 * gives the control a text value on the first request only and shows its current value when a
 * button is clicked.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Pelrobex.Utils.UriSchemes;
using Pelrobex.IManWebUI;
using Pelrobex.Utils;
using System.Web.Security;
using Pelrobex.IManWebUI.DynamicUI;
using Pelrobex.Resources;
using Pelrobex.Utils.Collections;

namespace Pelrobex.IManWebUI.Test
{
    public partial class HiddenTest : Page
    {
        private const string TB_CTL_ID = "hiddenCtl";

        protected void Page_Init(object sender, EventArgs e)
        {

        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // The control is rebuilt on postbacks too, because a control added in code must exist
            // again for its posted value to be restored and for FindControl to return it.
            var instance = (HiddenUIControl)(DynamicUIFactory.GenerateUIInstance(DynamicFieldType.eHidden));
            {
                instance.ID = TB_CTL_ID;

                instance.InternalFieldId = "HiddenCtl";

                instance.FormatControlType = eRuntimeFormat.eFormFormat;
                instance.IsContextual = true;
                DynUIPlaceholder.Controls.Add(instance);

                if (!IsPostBack)
                {
                    instance.Value = "This is a test";
                }
            }
        }

        protected void DynUIBtn_Click(object sender, EventArgs e)
        {
            // FindControl searches the placeholder for the same TB_CTL_ID that Page_Load gave the
            // control.
            UIControl instance = (UIControl)DynUIPlaceholder.FindControl(TB_CTL_ID);
            DynUIValue.Text = instance.Value.ToString();
        }
    }
}
