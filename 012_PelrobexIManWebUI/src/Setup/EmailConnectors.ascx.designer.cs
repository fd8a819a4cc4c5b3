namespace Pelrobex.IManWebUI.Setup
{
  public partial class EmailConnectors
  {
    protected global::System.Web.UI.UpdatePanel GridPanel;

    protected global::Syncfusion.Web.UI.WebControls.Grid.Grouping.GridGroupingControl ConnectorGrid;

    protected ExceptionHandler ExceptionDisplayHandler;
  }
}
