namespace Pelrobex.IManWebUI.Setup
{
  public partial class EmailGroups
  {
    protected global::System.Web.UI.UpdatePanel GridPanel;
    protected global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl EmailGroupGrid;
    protected global::System.Web.UI.WebControls.SqlDataSource EmailGroupDS;
    protected global::System.Web.UI.WebControls.SqlDataSource MailServersDS;
    protected global::Pelrobex.IManWebUI.Setup.ExceptionHandler ExceptionDisplayHandler;
  }
}
