namespace Pelrobex.IManWebUI.Setup
{
    public partial class HttpListenerEndpointWebUsersSetup
    {
        protected global::System.Web.UI.WebControls.Button SaveRtnBtn;
    }
}
