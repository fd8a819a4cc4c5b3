/*
 * Describes a mouse-up event on diagram AREA elements. Its drag-completion script matches
 * MouseUpEventDescriptor's but is written under the NodeMouseUp function name.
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
	public class NodeMouseUpEventDescriptor : IPostbackEventDescriptor
	{
        private HttpBrowserCapabilities browserCaps;

		public NodeMouseUpEventDescriptor(HttpBrowserCapabilities browser)
		{
            browserCaps = browser;
		}
		public PostbackEventType EventType
		{
			// AREAElementEvent ties this handler to area elements, while MouseUpEventDescriptor
			// covers IMG elements; both finish the same drag.
			get { return PostbackEventType.AREAElementEvent; }
		}
        public string EventMarker
        {
            get { return PostbackEvents.NodeMouseUpMarker; }
        }
        public string EventAttribute
        {
            get { return PostbackEvents.NodeMouseUpAttribute; }
        }
        public string EventHandler
        {
            get 
            {
                // The event source follows MSDomVersion.Major: above 1 the handler uses
                // window.event, otherwise the event argument.
                if ( browserCaps.MSDomVersion.Major > 1 )
                {
                    return PostbackEvents.NodeMouseUpHandler +
							"(window.event)";
                }
                else
                {
                    return PostbackEvents.NodeMouseUpHandler +
                        "(event)";
                }
            }
        }
        public string Scriptblock
        {
            get
            {
                // A release during an active drag sends "NodeDragDropEvent_<id>_<dx>_<dy>" through
                // CallServer, but only if the node ID is nonzero and both coordinates changed. For
                // node 12 moved from (40,40) to (25,90) that gives "NodeDragDropEvent_12_-15_50".
                // The drag node and start point are then reset and bInDrag is cleared last, so no
                // later mouse-up or mouse-leave acts on the same drag.
                string sScript = "\r\n\t\t\t\t" + 
							"<script language=javascript type=text/javascript>\r\n\t\t\t\t" +
							"<!--\r\n\t\t\t\t\t" +
							"function " + PostbackEvents.NodeMouseUpHandler + "(ev)\r\n\t\t\t\t\t" +
							"{\r\n\t\t\t\t\t\t" + 
								"\r\n                        if(window.bInDrag == true)\r\n\t\t\t\t\t\t" +
								"{\t\r\n\t\t\t\t\t\t\t" +
									"" +
									"if((window.dragNode.id != 0) && (window.dragStart.X != ev.clientX) && " +
									"(window.dragStart.Y != ev.clientY))\r\n\t\t\t\t" +
									"\t\t\t\t{\t\t\t\t\r\n\t\t\t\t\t\t\t\t\t" +
										"arg = '" + PostbackEvents.NodeDragDropMarker  + 
												"' + '_' + window.dragNode.id;\t\t\t\r\n\t\t\t\t\t\t\t\t\t" +
											"arg += '_' + (ev.clientX - window.dragStart.X) + " +
													"'_' + (ev.clientY - window.dragStart.Y);\r\n"+
											"                                    CallServer(" + "arg);" + "\r\n"+
									"\t\t\t\t\t\t\t\t" +
									"}\r\n\t\t\t\t" +
								"\t\t\t\r\n\t\t\t\t" +
								"\t\t\twindow.dragNode.id = 0;\r\n\t\t\t\t\t" +
								"\t\t" +
								"window.dragStart.X = 0;\r\n\t\t\t\t\t" +
								"\t\t" +
								"window.dragStart.Y = 0;\r\n\t\t\t\t\t\t\t" +
								"window.bInDrag = false;\r\n\t\t\t\t" +
								"\t\t}\t\t\r\n\t\t\t\t\t}\t\t\r\n\t\t\t\t" +
                "// -->\r\n\t\t\t\t" +
				"</script>"; 
                return sScript;
            }

        }
 
	}
}
