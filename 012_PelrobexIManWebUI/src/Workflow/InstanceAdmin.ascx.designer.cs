namespace Pelrobex.IManWebUI.Workflow
{
    public partial class InstanceAdmin
    {
        protected System.Web.UI.HtmlControls.HtmlGenericControl HeaderLabel;
        protected System.Web.UI.WebControls.TextBox DescriptionTb;
        protected System.Web.UI.WebControls.DropDownList PostingFrequencyDD;
        protected System.Web.UI.WebControls.CheckBox AllowFormsPrintingChkBox;
        protected System.Web.UI.WebControls.Panel FormsPrintingPanel;
        protected System.Web.UI.WebControls.TextBox FormNameTb;
        protected System.Web.UI.WebControls.CheckBox AllowEditAfterPrintChkBox;
        protected System.Web.UI.WebControls.Button GenerateFormTableBtn;
        protected System.Web.UI.WebControls.Label GenerateStatusLabel;
        protected System.Web.UI.WebControls.Button SaveBtn;
    }
}
