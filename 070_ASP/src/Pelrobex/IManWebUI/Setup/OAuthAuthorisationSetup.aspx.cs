/*
 * Page class for a setup screen, holding its server controls and a settable header title.
 */
namespace Pelrobex.IManWebUI.Setup
{
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using Pelrobex.IManWebUI.UI;

    public class OAuthAuthorisationSetup : ASPXPage
    {
        /// <summary>
        /// ASP.NET assigns these fields the page controls whose IDs match their names.
        /// </summary>
        protected HtmlForm form1;
        protected ScriptManager PageScriptManager;
        protected UpdatePanel AuthBtnUpdatePanel;

        public string HeaderText { get; set; } = "OAuth & Authorisation Setup";
    }
}
