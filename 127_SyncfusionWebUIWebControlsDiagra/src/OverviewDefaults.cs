/// <summary>
/// Default values of the overview control are placed here as internal.
/// </summary>


namespace Syncfusion.Web.UI.WebControls.Diagram
{
    /// <summary>
    /// Attribute defaults for the overview control. An empty AssociatedDiagramControl means no
    /// diagram is linked.
    /// </summary>
    internal class OverviewDefaults
    {
        public const string AssociatedDiagramControl = "";
        public const string ResizeFrameColor = "Red";
        public const string HTTPHandlerName = "OverviewImgRequest.ashx";
        public const bool AbsoluteHandlerPath = false;
    }
}
