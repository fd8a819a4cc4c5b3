namespace Syncfusion.Web.UI.WebControls.Tools
{
    public class Menu : System.Web.UI.WebControls.WebControl { }
    public class MenuItem { }
    public enum MenuPanelLayout { Row, Column }
    public enum ContextMenuType { ServerSide, ClientSide }
}
