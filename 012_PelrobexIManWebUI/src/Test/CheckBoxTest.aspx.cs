/*
 * A test page builds a checkbox control through the dynamic UI factory on every request, places it
 * in a placeholder, and shows its current value when a button is clicked. It maps checked and
 * unchecked to the strings "true" and "false", and it starts checked on the first request.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Pelrobex.Utils.UriSchemes;
using Pelrobex.IManWebUI;
using Pelrobex.Utils;
using Pelrobex.IManWebUI.DynamicUI;
using Pelrobex.Resources;
using Pelrobex.Utils.Collections;

namespace Pelrobex.IManWebUI.Test
{
    public partial class CheckBoxTest : Page
    {
        private const string CHK_CTL_ID = "checkBoxUICtl";

        protected void Page_Init(object sender, EventArgs e)
        {

        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // The control is rebuilt on every request, postbacks included. A control added in code
            // must exist again before ASP.NET can restore its state and before DynUIBtn_Click can
            // find it by ID.
            var instance = (CheckBoxUIControl)(DynamicUIFactory.GenerateUIInstance(DynamicFieldType.eCheckBox));
            {
                instance.ID = CHK_CTL_ID;
                DynUIPlaceholder.Controls.Add(instance);

                instance.FormatControlType = eRuntimeFormat.eFormFormat;
                instance.IsContextual = true;
                instance.InternalFieldId = CHK_CTL_ID;
                instance.TrueValue = "true";
                instance.FalseValue = "false";

                instance.FormattedName = "Check Box Ctl";

                // The value is set only on the first request, so a value posted back is not
                // overwritten with true.
                if (!IsPostBack)
                {
                    instance.Value = true;
                }
            }
        }

        protected void DynUIBtn_Click(object sender, EventArgs e)
        {
            UIControl instance = (UIControl)DynUIPlaceholder.FindControl(CHK_CTL_ID);
            DynUIValue.Text = instance.Value.ToString();
        }
    }
}
