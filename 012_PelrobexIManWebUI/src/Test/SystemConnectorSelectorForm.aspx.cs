/*
 * A test page binds itself on the first request only and offers a fixed assembly name and version
 * string for its bindings.
 */
using System;
using System.Web.UI;
using Pelrobex.Utils.UriSchemes;
using Pelrobex.IManWebUI;

namespace Pelrobex.IManWebUI.Test
{
	public partial class SystemConnectorSelectorForm : System.Web.UI.Page
	{
		protected void Page_Load(object sender, EventArgs e)
		{
            // Postbacks return before DataBind, so the bound values come from the first request.
            if (IsPostBack)
			    return;

             this.DataBind();
		}

		protected string Assembly
		{
			get
			{
				return "Test.Assembly";
			}
		}

		protected string Version 
		{
			get
			{
				return "45";
			}
		}
	}
}
