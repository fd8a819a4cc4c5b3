/*
 * A user control for choosing an HTTP authentication type from a drop-down and an entry from a
 * list box. Values given through the setters are held in fields until data binding. Binding then
 * loads the drop-down, selects the stored type and, for OAuth 2.0 or basic authentication, selects
 * the list box item matching the stored id. The getters read the controls' current selection
 * instead of the fields. At pre-render the control registers its client script and a startup line
 * that builds a client object from the client IDs of both controls.
 */
using System;
using Pelrobex.IManWebUI.Controls;
using Pelrobex.Resources;
using Pelrobex.Utils;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Pelrobex.IManWebUI
{
    public class HttpAuthenticationSelector : UserControl
    {
        private HttpAuthenticationType _authType;
        private string _authId;
        private bool _tableFormatting;

        protected UpdatePanel UpdatePanel;
        protected DropDownList AuthenticationTypeDD;
        protected DynamicListBox ListBox;

        protected void Page_Init(object sender, EventArgs e)
        {
            // The stored type and id reach the controls only when DataBind is called; without that
            // call they are never applied.
            DataBinding += HttpAuthenticationSelector_DataBinding;
        }

        private void HttpAuthenticationSelector_DataBinding(object sender, EventArgs e)
        {
            // The drop-down is bound first so its items exist before the stored type is selected.
            BindAuthenticationType(_authType);

            // Only these two types select a list box entry; for any other type the list box
            // selection is left as it was.
            switch (_authType)
            {
                case HttpAuthenticationType.eOAuth20:
                    SetSelectedIndex();
                    break;
                case HttpAuthenticationType.eBasicAuthentication:
                    SetSelectedIndex();
                    break;
            }
        }

        private void SetSelectedIndex()
        {
            // The first item whose value equals the stored id is selected; if none matches,
            // SelectedIndex keeps its earlier value.
            for (int i = 0; i < ListBox.Items.Count; i++)
            {
                if (ListBox.Items[i].Value == _authId)
                {
                    ListBox.SelectedIndex = i;
                    break;
                }
            }
        }

        public HttpAuthenticationType HttpAuthenticationType
        {
            // This converts the drop-down's current selection, so after a postback it returns the
            // user's choice rather than the value last set.
            get { return Converter.ConvertTo<HttpAuthenticationType>(AuthenticationTypeDD.SelectedValue); }
            set { _authType = value; }
        }

        public string AuthenticationId
        {
            get { return ListBox.SelectedValue; }
            set { _authId = value; }
        }

        public bool TableFormatting
        {
            get { return _tableFormatting; }
            set { _tableFormatting = value; }
        }

        /// <summary>
        /// When TableFormatting is false, each row renders as a paragraph; when true, it renders as
        /// a two-cell table row split by MiddleFormatting.
        /// </summary>
        protected string OpenFormatting()
        {
            if (!TableFormatting)
            {
                return "<p>";
            }
            return "<tr><td>";
        }

        protected string MiddleFormatting()
        {
            if (!TableFormatting)
            {
                return string.Empty;
            }
            return "</td><td>";
        }

        protected string CloseFormatting()
        {
            if (!TableFormatting)
            {
                return "</p>";
            }
            return "</td></tr>";
        }

        protected System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<Enum, string>> AuthenticationTypes()
        {
            return ResourceEnumConverter.GetValues(typeof (HttpAuthenticationType));
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            RegisterScript();
        }

        private void RegisterScript()
        {
            var basicAuthRows = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>>();
            ScriptManagerUtils.RegisterArrayDeclaration(Page, "basicAuths", basicAuthRows, true);
            var oAuthRows = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>>();
            ScriptManagerUtils.RegisterArrayDeclaration(Page, "oAuths", oAuthRows, true);

            ScriptUtils.RegisterClientScript(this, "/js/HttpAuthenticationSelector.js", true);
            string clientScriptText = string.Format("var httpAuthenticationSelector = new HttpAuthenticationSelector('{0}', '{1}');", AuthenticationTypeDD.ClientID, ListBox.ClientID);
            const string clientScriptKey = "HttpAuthenticationSelectorStartup";
            // Because the key and type are fixed, a second selector on the same page would not
            // register its own startup line.
            ScriptManager.RegisterStartupScript(this, typeof(HttpAuthenticationSelector), clientScriptKey, clientScriptText, true);
        }

        private void BindAuthenticationType(HttpAuthenticationType authType)
        {
            AuthenticationTypeDD.DataBind();
            // The matching drop-down item is found by the enum member's name.
            ControlHelperFunctions.SetDropDownSelectedItem(AuthenticationTypeDD, authType.ToString());
        }
    }
}
