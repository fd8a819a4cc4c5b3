namespace Pelrobex.IManWebUI.Setup
{
  public partial class ExceptionHandler
  {
    protected global::System.Web.UI.WebControls.Label MessageLabel;
    protected global::System.Web.UI.WebControls.Label ExceptionStringLabel;
  }
}
