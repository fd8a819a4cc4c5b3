/*
 * Assigns web users to one HTTP listener endpoint. Page_Load reads the endpoint id from session,
 * and PreRender hands it and the save button's client id to the client-side manager. A
 * "saveUserAndReturn" postback is caught in OnInit, which switches back to the endpoint list
 * before base init runs.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils;

namespace Pelrobex.IManWebUI.Setup
{
    public class HttpListenerEndpointWebUsersSetup : UserControl
    {
        /// <summary>
        /// Set in Page_Load and read in PreRender and by GetEndpointName; null when the session
        /// holds no endpoint id.
        /// </summary>
        private string _currentEndpoint;

        protected Button SaveRtnBtn;

        protected override void OnInit(EventArgs e)
        {
            if (Page.IsPostBack && Request["__EVENTARGUMENT"] == "saveUserAndReturn")
            {
                SetupPage page = Page as SetupPage;
                if (page == null)
                {
                    return;
                }

                var changePageArgs = new ChangePageEventArgs
                {
                    PageId = "HttpListenerEndpoint"
                };

                ChangePageEventDelegate += page.ChangePageEventHandler;
                ChangePageEventDelegate?.Invoke(this, changePageArgs);
                return;
            }

            base.OnInit(e);
        }

    protected void Page_Load(object sender, EventArgs e)
        {
            _currentEndpoint = Session["HttpListenerEndpointId"]?.ToString();
        }

        protected void Page_PreRender(object sender, EventArgs e)
        {
            Pelrobex.IManWebUI.Controls.ScriptUtils.RegisterClientScript(this,
                "/jscript/Managers/HttpListenerEndpointUserManager.js", true);

            // Concatenation turns a null id into "", so the script then receives an empty endpoint
            // id.
            var script = "new HttpListenerEndpointUserManager('" + _currentEndpoint+"', '" + SaveRtnBtn.ClientID + "');";

            ScriptManager.RegisterStartupScript(this, typeof(HttpListenerEndpointWebUsersSetup),
                ClientID + Guid.NewGuid(), script, true);
        }

        /// <summary>
        /// Returns the endpoint id string taken from session, not a looked-up name.
        /// </summary>
        protected string GetEndpointName()
        {
            return _currentEndpoint;
        }


        public event SetupPage.ChangePageEventDelegate ChangePageEventDelegate;
    }
}
