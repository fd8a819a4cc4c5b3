namespace Pelrobex.IManWebUI.Setup
{
  public partial class Monitors
  {
    protected global::System.Web.UI.UpdatePanel GridPanel;

    protected global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl MonitorsGrid;

    protected ExceptionHandler ExceptionDisplayHandler;
  }
}
