namespace Pelrobex.IManWebUI.Setup
{
    public partial class MailOAuthResult
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.Image ResultImage;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl ResultT;
    }
}
