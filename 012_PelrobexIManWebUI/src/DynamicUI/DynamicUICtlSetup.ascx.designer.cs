namespace Pelrobex.IManWebUI.DynamicUI
{
    public partial class DynamicUICtlSetup
    {
        protected global::System.Web.UI.WebControls.HiddenField IntFldIdHiddenCtl;

        protected global::System.Web.UI.WebControls.DropDownList FldTypeDropDown;

        protected global::System.Web.UI.WebControls.TextBox FmtFldNameTextBox;

        protected global::System.Web.UI.WebControls.CheckBox EnabledChkBox;

        protected global::Pelrobex.IManWebUI.Controls.NumericTextbox FieldLengthNumTB;

        protected global::Pelrobex.IManWebUI.Controls.NumericTextbox NumberOfDecimalNumTB;

        protected global::Pelrobex.IManWebUI.Controls.NumericTextbox MinimumNumTB;

        protected global::Pelrobex.IManWebUI.Controls.NumericTextbox MaximumNumTB;

        protected global::System.Web.UI.WebControls.TextBox CheckBoxTrueValTb;

        protected global::System.Web.UI.WebControls.TextBox CheckBoxFalseValTb;

        protected global::System.Web.UI.WebControls.TextBox DateFormatTB;
    }
}
