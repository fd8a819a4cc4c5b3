/*
 * Builds a string-field text box through DynamicUIFactory and shows its value when the button is
 * clicked. The control is created in code, so it is recreated on every request and can be found by
 * ID in the click handler. Its starting text is set only on the first request, so the posted value
 * is not replaced on postback.
 */
namespace Pelrobex.IManWebUI.Test
{
    using System;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    using Pelrobex.IManWebUI.DynamicUI;
    using Pelrobex.Resources;

    public partial class TextBoxTest : System.Web.UI.Page
    {
        private const string TB_CTL_ID = "textBoxCtl";

        protected void Page_Init(object sender, EventArgs e)
        {
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            TextBoxUIControl textBox = (TextBoxUIControl)DynamicUIFactory.GenerateUIInstance(DynamicFieldType.eStringFld);
            textBox.ID = TB_CTL_ID;
            textBox.InternalFieldId = "TextBoxCtl";
            textBox.FormatControlType = eRuntimeFormat.eFormFormat;
            textBox.IsContextual = true;
            textBox.FieldLength = 20;
            this.DynUIPlaceholder.Controls.Add(textBox);
            if (!IsPostBack)
            {
                textBox.Value = "This is a test";
            }
        }

        protected void DynUIBtn_Click(object sender, EventArgs e)
        {
            // The lookup succeeds because Page_Load added the control under TB_CTL_ID earlier in
            // the same request.
            UIControl textBox = (UIControl)DynUIPlaceholder.FindControl(TB_CTL_ID);
            DynUIValue.Text = textBox.Value.ToString();
        }
    }
}
