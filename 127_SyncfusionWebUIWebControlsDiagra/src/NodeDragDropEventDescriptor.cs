/*
 * Describes the node drag-drop event as a control-level event and supplies the script that
 * declares the shared drag state.
 */
using System.Web;
using Syncfusion.Documentation; 
namespace Syncfusion.Web.UI.WebControls.Diagram
{
	/// <summary>
	/// Class for backward compatibility with old DiagramWebControl! Will be removed in next release!
	/// </summary>
	[System.Obsolete("Class for backward compatibility with old DiagramWebControl! Will be removed in next release!")] 
	[DocumentationExclude]
	public class NodeDragDropEventDescriptor : IPostbackEventDescriptor
	{
        private HttpBrowserCapabilities browserCaps;
        
		public NodeDragDropEventDescriptor(HttpBrowserCapabilities browser)
		{
            browserCaps = browser;
		}
		public PostbackEventType EventType
		{
			// This is a ControlEvent rather than an element event, so the marker, attribute and
			// handler come straight from the NodeDragDrop constants, with no browser-specific
			// handler call.
			get { return PostbackEventType.ControlEvent; }
		}
        public string EventMarker
        {
            get { return PostbackEvents.NodeDragDropMarker; }
        }
        public string EventAttribute
        {
            get { return PostbackEvents.NodeDragDropAttribute; }
        }
        public string EventHandler
        {
            get { return PostbackEvents.NodeDragDropHandler; }
        }
        public string Scriptblock
        {
            get
            {
                // Declares dragNode, dragStart and bInDrag as page globals, with bInDrag starting
                // false. The mouse-up, node mouse-up and mouse-leave scripts read and reset these
                // through window.
                string sScript = "\r\n\t\t\t\t" + 
					"<script language=javascript type=text/javascript>\r\n\t\t\t\t" +
					"<!--\r\n\t\t\t\t\t" +
					"var dragNode = new Object();\r\n\t\t\t\t\t" +
					"var dragStart = new Object();\t\r\n\t\t\t\t\t" +
					"var bInDrag = false;\r\n\t\t\t\t" +
					"// -->\r\n\t\t\t\t" +
					"</script>"; 
				return sScript;
            }
        }
	}
}
