namespace Pelrobex.IManWebUI.Workflow
{
    public partial class InquireDocuments
    {
        protected System.Web.UI.HtmlControls.HtmlGenericControl HeaderLabel;
        protected System.Web.UI.WebControls.DropDownList DocumentStatusDD;
        protected System.Web.UI.WebControls.TextBox DocumentNumberTb;
        protected System.Web.UI.WebControls.DropDownList DocumentFieldsDD;
        protected System.Web.UI.WebControls.TextBox DocumentFieldsSearchTb;
        protected System.Web.UI.HtmlControls.HtmlGenericControl saveButton;
        protected Trirand.Web.UI.WebControls.JQGrid ItemsGrid;
    }
}
