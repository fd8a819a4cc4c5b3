namespace Syncfusion.Web.UI.WebControls.Grid.Grouping.Design
{
    public class GroupingCollectionEditor : System.ComponentModel.Design.CollectionEditor { }
    public class PassThruGroupingDesigner : System.Web.UI.Design.ControlDesigner { }
}
