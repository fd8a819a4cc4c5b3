namespace Pelrobex.IManWebUI
{
    public partial class DatabaseConnectionSelector
    {
        protected global::System.Web.UI.WebControls.HiddenField DatabaseConnectionValue;

        protected global::System.Web.UI.WebControls.HiddenField DatabaseConnectionText;

        protected global::Syncfusion.Web.UI.WebControls.Shared.GenericDropDown DBConnectionGenDropDown;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl connectionListDiv;
    }
}
