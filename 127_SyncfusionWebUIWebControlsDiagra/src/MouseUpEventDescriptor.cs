/*
 * Describes a mouse-up event on diagram IMG elements; its script completes a node drag. It turns
 * the node ID and the pointer offset since the drag started into a NodeDragDrop argument and
 * passes it to CallServer. It then clears the shared drag state declared by
 * NodeDragDropEventDescriptor's script.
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
	public class MouseUpEventDescriptor : IPostbackEventDescriptor
	{
		private HttpBrowserCapabilities browserCaps;
        
		public MouseUpEventDescriptor(HttpBrowserCapabilities browser)
		{
            browserCaps = browser;
		}

		public PostbackEventType EventType
		{
			get { return PostbackEventType.IMGElementEvent; }
		}

		public string EventMarker
		{
			get { return PostbackEvents.MouseUpMarker; }
		}

		public string EventAttribute
		{
			get { return PostbackEvents.MouseUpAttribute; }
		}

		public string EventHandler
		{
			get 
			{
				// Above MSDomVersion.Major 1 the handler is called with window.event, otherwise
				// with the event argument.
				if ( browserCaps.MSDomVersion.Major > 1 )
				{
					return PostbackEvents.MouseUpHandler +
						"(window.event)";
				}
				else
				{
					return PostbackEvents.MouseUpHandler +
						"(event)";
				}
			}
		}

		public string Scriptblock
		{
			get 
			{
				// A call is made only when a drag is active, the node ID is not 0, and both
				// clientX and clientY differ from the start point, so a purely horizontal or
				// vertical move sends nothing. For example, node 7 dragged from (100,50) to
				// (130,40) gives "NodeDragDropEvent_7_30_-10". The drag state is reset whether or
				// not a call was made.
				string sScript = "\r\n\t\t\t\t" + 
					"<script language=javascript type=text/javascript>\r\n\t\t\t\t" +
					"<!--\r\n\t\t\t\t\t" +
					"function " + PostbackEvents.MouseUpHandler + "(ev)\r\n\t\t\t\t\t" +
					"{\r\n\t\t\t\t\t\t" +
					"if(window.bInDrag == true)\r\n\t\t\t\t\t\t" +
					"{\r\n\t\t\t\t\t\t\t" +
					"if((window.dragNode.id != 0) && (window.dragStart.X != ev.clientX) && " +
					"(window.dragStart.Y != ev.clientY))\r\n\t\t\t\t" +
					"\t\t\t{\t\t\r\n                                " +
					"arg = '" + PostbackEvents.NodeDragDropMarker  + "' + '_' + window.dragNode.id;\t\t\t\r\n\t\t\t\t\t\t\t\t" +
					"arg += '_' + (ev.clientX - window.dragStart.X) + '_' + (ev.clientY - window.dragStart.Y);\r\n" +
                    "                                CallServer(" + "arg);" + "\r\n" +
					"\t\t\t\t\t\t\t" +
					"}\r\n\t\t\t\t\t\t" +
					"\r\n\t\t\t\t\t\t\t" +
					"window.bInDrag = false;\t\r\n\t\t\t\t\t\t\twindow.dragNode.id = 0;\r\n\t\t\t\t\t\t\t" +			
					"window.dragStart.X = 0;\r\n\t\t\t\t\t\t\t" +
					"window.dragStart.Y = 0;\r\n\t\t\t\t\t\t}\t\t\r\n\t\t\t\t\t}\t\r\n\t\t\t\t" +
					"// -->\r\n\t\t\t\t" +
					"</script>"; 
				return sScript;
			}
		}
	}
}
