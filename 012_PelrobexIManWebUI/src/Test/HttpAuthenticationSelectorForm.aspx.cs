/*
 * A test page exposes two fixed values: an empty authentication id and the basic authentication
 * type. Its Page_Load does nothing, so both properties return the same result on every request.
 */
using System;
using System.Web.UI;
using Pelrobex.Utils.UriSchemes;
using Pelrobex.IManWebUI;
using Pelrobex.Resources;

namespace Pelrobex.IManWebUI.Test
{
	public partial class HttpAuthenticationSelectorForm : System.Web.UI.Page
	{
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected string AuthenticationId
        {
            get
            {
                return string.Empty;
            }
        }

        protected HttpAuthenticationType HttpAuthenticationType
        {
            get
            {
                return HttpAuthenticationType.eBasicAuthentication;
            }
        }
	}
}
