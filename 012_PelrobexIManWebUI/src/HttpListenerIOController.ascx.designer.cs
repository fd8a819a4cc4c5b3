namespace Pelrobex.IManWebUI
{
  public partial class HttpListenerIOController
  {
    protected global::System.Web.UI.WebControls.Label WebApILabel;
  }
}
