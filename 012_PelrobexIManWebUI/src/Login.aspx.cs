/*
 * Code-behind for the login page. It supplies the welcome text and logo, preferring configured
 * values over resource defaults, and data-binds the page on each load.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Pelrobex.IManWebUI.Controls;
using Pelrobex.IManWebUI.Resources;
using Pelrobex.Utils;

namespace Pelrobex.IManWebUI
{
    public class Login : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected Label LoginTextLabel;
        protected CustomisedLogin LoginCtrl;
        protected ValidationSummary LoginValidationSummary;

        protected string LoginText
        {
            get
            {
                // A null or empty configured text falls back to the resource welcome text.
                // LoginLogo follows the same rule for the logo.
                return string.IsNullOrEmpty(ConfigurationUtil.LoginText) ? IManAdmin.LOGIN_WELCOME_TEXT : ConfigurationUtil.LoginText;
            }
        }
        protected string LoginLogo
        {
            get { return string.IsNullOrEmpty(ConfigurationUtil.LoginLogo) ? IManAdmin.LOGIN_LOGO : ConfigurationUtil.LoginLogo; }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // This runs on postbacks too, so binding expressions reading LoginText and LoginLogo
            // are evaluated on every request.
            DataBind();
        }
    }
}
