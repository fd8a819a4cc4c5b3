/*
 * Gathers error messages on the server and hands them to a client-side ReportGenerator that shows
 * them in a window. Messages pile up across AddError calls until ClearErrors empties the list. At
 * PreRender the control creates the client object from the outer panel and window client IDs. When
 * Display is set or any message exists, it also registers an errorMessages array and a setMessages
 * call, and it adds the jScrollPane stylesheet and script to the page.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Pelrobex.Utils;

namespace Pelrobex.IManWebUI
{
	public partial class ErrorReport : UserControl, IErrorReport
	{
		private readonly List<string> _messages = new List<string>();

		public bool Display { get; set; }

		protected void Page_Load(object sender, EventArgs e)
		{
			Pelrobex.IManWebUI.Controls.ScriptUtils.RegisterClientScript( Page, "/ErrorReport.js" );
		}

		protected void Page_PreRender(object sender, EventArgs e)
		{
			// The || keeps an existing client errorReport object, so running this script again
			// does not replace it.
			ScriptManager.RegisterStartupScript( Page, typeof( Page ), "showWindow",
			                                    string.Format(
				                                    "var errorReport = errorReport || new ReportGenerator('{0}', '{1}');",
				                                    WindowOuterPanel.ClientID, ErrorMsgWindow.ClientID ), true );

			// Display alone is enough: with no messages, setMessages still runs over an empty
			// array.
			if (Display || _messages.Count > 0)
			{
				ScriptManager.RegisterStartupScript( Page, typeof (Page), "setMessages", "errorReport.setMessages();", true);
				ScriptManagerUtils.RegisterArrayDeclaration( Page, "errorMessages", _messages, true);
			}

			// An empty client script block acts as a page-wide marker, so the stylesheet link and
			// scroll script are added once however many of these controls render.
			if ( !Page.ClientScript.IsClientScriptBlockRegistered( "Real.jScrollPane" ) )
			{
				var cssLink = Page.ClientScript.GetWebResourceUrl( typeof( SaveCallBackControl ),
				                                                  "Pelrobex.IManWebUI.css.jScrollPane.css" );
				var link = new HtmlLink { Href = cssLink };
				link.Attributes.Add( "rel", "stylesheet" );
				link.Attributes.Add( "type", "text/css" );
				Page.Header.Controls.Add( link );

				Page.ClientScript.RegisterClientScriptBlock( typeof( Page ), "Real.jScrollPane", string.Empty );
				Pelrobex.IManWebUI.Controls.ScriptUtils.RegisterClientScript( this, "/jscript/jScrollPane.js" );
			}
		}

		/// <summary>
		/// Carriage returns become HTML breaks, so "a\r\nb" is stored as "a&lt;br /&gt;\nb".
		/// </summary>
		public void AddError(string message)
		{
			// PAD OUT BREAKS!

			message = message.Replace("\r", "<br />");
			_messages.Add(message);
		}

		/// <summary>
		/// Every element must be an Exception; any other type makes the foreach cast throw
		/// InvalidCastException.
		/// </summary>
		public void AddError(ArrayList errs)
		{
			foreach (Exception ex in errs)
				AddError(ex.Message);
		}

		public void ClearErrors()
		{
			if (_messages != null)
				_messages.Clear();
		}
	}
}
