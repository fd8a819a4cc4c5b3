namespace Pelrobex.IManWebUI.Setup
{
  public partial class EmailServers
  {
    protected global::System.Web.UI.UpdatePanel GridPanel;
    protected global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl EmailServerGrid;
    protected global::Pelrobex.IManWebUI.Setup.ExceptionHandler ExceptionDisplayHandler;
  }
}
