/*
 * Describes a mouse-leave event on diagram IMG elements; its script abandons any drag in progress
 * without notifying the server. It works on the dragNode, dragStart and bInDrag globals that
 * NodeDragDropEventDescriptor's script declares.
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
	public class MouseLeaveEventDescriptor : IPostbackEventDescriptor
	{
        private HttpBrowserCapabilities browserCaps;
        
		public MouseLeaveEventDescriptor(HttpBrowserCapabilities browser)
		{
            browserCaps = browser;
		}

		public PostbackEventType EventType
		{
			get { return PostbackEventType.IMGElementEvent; }
		}

        public string EventMarker
        {
            get { return PostbackEvents.MouseLeaveMarker; }
        }

        public string EventAttribute
        {
            get { return PostbackEvents.MouseLeaveAttribute; }
        }
        public string EventHandler
        {
            get 
            {
                // Uses the same choice of event source as the other descriptors: window.event when
                // MSDomVersion.Major exceeds 1, otherwise the event argument.
                if (browserCaps.MSDomVersion.Major > 1)
                {
                    return PostbackEvents.MouseLeaveHandler +
						"(window.event)";
                }
                else
                {
                    return PostbackEvents.MouseLeaveHandler + 
                        "(event)";
                }
            }
        }
        public string Scriptblock
        {
            get
            {
                // Leaving while a drag is active resets the drag node ID to 0, sets the start
                // point to (0,0) and clears bInDrag. A later mouse-up then sees no active drag and
                // sends nothing.
                string sScript =	"\r\n\t\t\t\t" + 
					"<script language=javascript type=text/javascript>\r\n\t\t\t\t" +
					"<!--\r\n\t\t\t\t\t" +
					"function " + PostbackEvents.MouseLeaveHandler + "(ev)\r\n\t\t\t\t\t" +
					"{\r\n\t\t\t\t\t\t" +
					"if(window.bInDrag == true)\r\n\t\t\t\t\t\t" +
					"{\r\n\t\t\t\t\t\t\t" +
					"window.dragNode.id = 0;\r\n\t\t\t\t\t\t\t" +			
					"window.dragStart.X = 0;\r\n\t\t\t\t\t\t\t" +
					"window.dragStart.Y = 0;\r\n\t\t\t\t\t\t\t" +
					"window.bInDrag = false;\r\n\t\t\t\t\t\t}\r\n\t\t\t\t\t}\r\n\t\t\t\t" +
					"// -->\r\n\t\t\t\t" +
					"</script>"; 

                return sScript;
            }
        }
	}
}
