/*
 * Describes a mouse-down event on diagram IMG elements. It returns the shared MouseDown marker and
 * attribute from PostbackEvents, a handler call fitted to the browser's event model, and a script
 * block that defines that handler.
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
	public class MouseDownEventDescriptor : IPostbackEventDescriptor
	{
		private HttpBrowserCapabilities browserCaps;
        
		public MouseDownEventDescriptor(HttpBrowserCapabilities browser)

		{
			browserCaps = browser;
		}

		public PostbackEventType EventType
		{
			get { return PostbackEventType.IMGElementEvent; }
		}

		public string EventMarker
		{
			get { return PostbackEvents.MouseDownMarker; }
		}

		public string EventAttribute
		{
			get { return PostbackEvents.MouseDownAttribute; }
		}

		public string EventHandler
		{
			get 
			{
				// Browsers reporting a Microsoft DOM version above 1 read the event from
				// window.event; all others get it passed in as the event argument.
				if ( browserCaps.MSDomVersion.Major > 1 )
				{
					return PostbackEvents.MouseDownHandler +
						"(window.event)";
				}
				else
				{
					return PostbackEvents.MouseDownHandler +
						"(event)";
				}
			}
		}

		public string Scriptblock
		{
			get 
			{
				// The handler only stops the event. cancelBubble and returnValue cover the
				// window.event model, stopPropagation and preventDefault run where they exist, and
				// returning false blocks the default action.
				string sScript = "\r\n\t\t\t\t" + 
					"<script language=javascript type=text/javascript>\r\n\t\t\t\t" +
					"<!--\r\n\t\t\t\t\t" +
					"function " + PostbackEvents.MouseDownHandler + "(ev)\r\n\t\t\t\t\t" +
					"{\r\n                        " +
					
					"\r\n                        " +
					"ev.cancelBubble = true;  \r\n                        " +
					"ev.returnValue = false;\r\n                        " + 
					"if( ev.stopPropagation )\r\n                        {\r\n                            " +
					"ev.stopPropagation();\r\n                            ev.preventDefault();\r\n                        }" +
					"\r\n                        " + 
					"return false;" +
					"\t\r\n\t\t\t\t\t}\t\r\n\t\t\t\t" +
					"// -->\r\n\t\t\t\t" +
					"</script>"; 
				return sScript;
			}
		}
	}
}
