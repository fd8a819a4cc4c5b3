/*
 * Lets an administrator start an OAuth-style authorisation for a system connector. Page_Init
 * rebuilds up to fifteen input fields from the connector's additional parameters on every request,
 * so posted values have controls to land in, and Page_Load calls DataBind only on the first
 * request. The Authorise click asks ConnectorAuthRequester for a request id and stores it in the
 * shared ConnectorAuthorisationModel.Instance, which the result page later reads. It then builds
 * the scope list and query parameters and redirects the browser to the returned authorise URL.
 * Parameters marked TokenClaim never get a field; their values are derived from the connector
 * settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Pelrobex.Connectors;
using Pelrobex.Data.Transform.Webservices.OAuth2;
using Pelrobex.IManWebUI.Controls;
using Pelrobex.IManWebUI.DynamicUI;
using Pelrobex.IManWebUI.Resources;
using Pelrobex.Resources;
using Pelrobex.Services.AuthenticationProxy.Model;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.OM;

namespace Pelrobex.IManWebUI.Setup
{
    /// <summary>
    /// Serializable container for a request id, connector and authorisation definition; the page
    /// code reads the same kinds of values from ConnectorAuthorisationModel.Instance.
    /// </summary>
    [Serializable()]
    public class SystemConnectorAuthViewstateModel
    {
        public Guid RequestId { get; set; }
        public SystemConnector SystemConnector { get; set; }

        public ConnectorAuthorise ConnectorAuthorise { get; set; }

    }

    public class ConnectorAuthorisationSetup : Page
    {
        /// <summary>
        /// Matches the fifteen DynamicFldNNPlaceholder controls; non-TokenClaim parameters beyond
        /// this count get no field and are left out of the URL.
        /// </summary>
        private const int MAX_ADDITIONAL_FLD_COUNT = 15;

        /// <summary>
        /// Application-relative path of the page that receives the authorisation outcome;
        /// ResultPage turns it into an absolute URL.
        /// </summary>
        private const string RESULT_URL = "/Setup/ConnectorAuthorisationResult.aspx";
        private const string SCOPE_LIST_SEPARATOR = ",";
        private const string STYLE_SHEET_INTMAN = "~/css/IntManWebSite.css";

        protected HtmlForm form1;

        protected ScriptManager PageScriptManager;

        protected SelectableList ScopeSelectListCtl;
        protected TextBox AdditonalScopeTxtBox;
  
        protected PlaceHolder DynamicFld01Placeholder;
        protected PlaceHolder DynamicFld02Placeholder;
        protected PlaceHolder DynamicFld03Placeholder;
        protected PlaceHolder DynamicFld04Placeholder;
        protected PlaceHolder DynamicFld05Placeholder;
        protected PlaceHolder DynamicFld06Placeholder;
        protected PlaceHolder DynamicFld07Placeholder;
        protected PlaceHolder DynamicFld08Placeholder;
        protected PlaceHolder DynamicFld09Placeholder;
        protected PlaceHolder DynamicFld10Placeholder;
        protected PlaceHolder DynamicFld11Placeholder;
        protected PlaceHolder DynamicFld12Placeholder;
        protected PlaceHolder DynamicFld13Placeholder;
        protected PlaceHolder DynamicFld14Placeholder;
        protected PlaceHolder DynamicFld15Placeholder;

        protected UpdatePanel AuthBtnUpdatePanel;
        protected Button AuthoriseBtn;

        protected List<SelectableListItem> ScopeItems
        {
            get
            {
                // Each scope becomes a list item whose Id and Description are both the scope id
                // and whose Text is the scope description. An item starts checked when the scope's
                // default value is true.
                return ConnectorAuthorisationModel.Instance.ConnectorAuthorise.Scopes.Select(i => new SelectableListItem()
                {
                    Id = i.ScopeId,
                    Description = i.ScopeId,
                    Text = i.Description,
                    Checked = i.DefaultValue
                }).ToList();
            }
        }

        protected bool ShowUserDefinedScopes
        {
            get
            {
                return ConnectorAuthorisationModel.Instance.ConnectorAuthorise.AllowUserDefinedScopes;
            }
        }

        protected string HeaderText
        {
            get
            {
                // Fills the title format with the authorise id and the connector's company id.
                return string.Format(IManAdmin.CONNECTOR_AUTH_TITLE_FMT, ConnectorAuthorisationModel.Instance.ConnectorAuthorise.AuthoriseId, ConnectorAuthorisationModel.Instance.SystemConnector.CompanyId);
            }
        }

        /// <summary>
        /// Make sure the control tree on the page is complete before the postback process evaluates the viewstate regardless if it is a postback or not.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Init(object sender, EventArgs e)
        {
            // make the tree complete
            GenerateDynamicControls(ConnectorAuthorisationModel.Instance.ConnectorAuthorise);
        }


        protected void Page_Load(object sender, EventArgs e)
        {
            RegisterScript();


            // Binding only on the first load means postbacks keep the state the controls restored
            // rather than being reset to defaults.
            if (!IsPostBack)
            {
                DataBind();
            }
        }

        public ConnectorAuthRequester ConnectorAuthRequester { get; set; }
        public Pelrobex.Utils.Services.ConfigurationServices ConfigurationServices { get; set; }

        protected void AuthoriseBtn_Click(object sender, EventArgs e)
        {
            var authoriseId     = ConnectorAuthorisationModel.Instance.ConnectorAuthorise.AuthoriseId;
            var authorisationId = ConnectorAuthorisationModel.Instance.SystemConnector.AuthorisationId;
            // Passes the absolute result-page URL so the flow returns to
            // ConnectorAuthorisationResult; the returned request id ties the later token fetch to
            // this attempt.
            var initiateResult  = ConnectorAuthRequester.Initialise(authoriseId, authorisationId, ResultPage, null);

            // Must be stored before redirecting, because the result page reads RequestId from the
            // shared model to fetch the tokens.
            ConnectorAuthorisationModel.Instance.RequestId = initiateResult.RequestId;
            var scopes                                     = GetScopeList();
            var additionalParameters                       = AdditionalParameterUrl(ConnectorAuthorisationModel.Instance.ConnectorAuthorise);
            var authoriseUrl                               = ConnectorAuthRequester.AuthoriseUrl(initiateResult.RequestId.ToString(), scopes, additionalParameters, ConfigurationServices);
            // Response.Redirect ends the current response, so nothing after this call runs.
            Response.Redirect(authoriseUrl);
        }

        private void RegisterScript()
        {
            ControlHelperFunctions.AddCSS(Page, STYLE_SHEET_INTMAN);
        }

        private string GetScopeList()
        {
            // Joins the ids of checked items with commas; for example, checked "read" and "write"
            // give "read,write".
            string scopeList = string.Join(SCOPE_LIST_SEPARATOR, ScopeSelectListCtl.DataSource.Where(i => i.Checked).Select(i => i.Id).ToArray());

            if (ShowUserDefinedScopes)
            {
                // The typed text is appended verbatim after trimming.
                string addScopes = AdditonalScopeTxtBox.Text.Trim();

                if (!string.IsNullOrEmpty(addScopes))
                {
                    // The separator is added only when checked scopes exist. With none checked and
                    // "admin" typed, the result is "admin"; with "read,write" checked, it becomes
                    // "read,write,admin".
                    scopeList += string.IsNullOrEmpty(scopeList) ? string.Empty : SCOPE_LIST_SEPARATOR;
                    scopeList += addScopes;
                }


            }

            return scopeList;
        }

        private string ResultPage
        {
            get
            {
                // get app base - public dns or internal
                string baseUrl = Request.Url.GetComponents(UriComponents.SchemeAndServer, UriFormat.Unescaped).TrimEnd('/') + HttpContext.Current.Request.ApplicationPath.TrimEnd('/') + RESULT_URL;

                return baseUrl;
            }
        }

        private string AdditionalParameterUrl(ConnectorAuthorise authObject)
        {
            // get full list of additional parameter  metadata from auth object
            List<ConnectorAuthParameter> additonalPrams = authObject.AdditionalParameters;

            // cast as dynamic field so we can render
            List<AdditionalParamField> fieldMeta = GenerateDynamicFields(additonalPrams);


            // Collects name=value pairs; AddParameter puts "&" between them.
            StringBuilder paramBuilder = new StringBuilder();

            //  form UI/URL are fixed size
            for (int i = 0; i < MAX_ADDITIONAL_FLD_COUNT; i++)
            {
                // Slots past the number of UI fields are skipped. fieldMeta and the filtered
                // parameter list use the same TokenClaim filter, so index i refers to the same
                // parameter in both.
                if (i < fieldMeta.Count)
                {
                    // get field meta data
                    DynamicField fldMeta  = fieldMeta[i];
                    ConnectorAuthParameter fld  = additonalPrams.Where(p => p.ParameterState != AuthParameterState.TokenClaim).ElementAt(i);

                    // Slot 0 maps to "DynamicFld01Placeholder" and slot 9 maps to
                    // "DynamicFld10Placeholder".
                    string fldNo          = (i + 1).ToString("00"); // get subsequent field place holder
                    string phName         = $"DynamicFld{fldNo}Placeholder"; // create placeholder for field on form 
                    PlaceHolder ph        = FindControl(phName) as PlaceHolder;

                    if (ph != null && fldMeta.IsEnabled)
                    {
                        // generate control for field
                        string fldValue = DynamicUIFactory.GenerateUIInstance(fldMeta).GetControlValue(ph).ToString();
                        // The value is read back from the control generated in that placeholder
                        // during Page_Init; read-only fields are still included.
                        AddParameter(paramBuilder, fld, fldValue);

                        
                    }
                }
            }

           
            // deal with hard coded values - additional parameters where the value is taken from the vendor instance of imaneworks instead of from a UI box.
            foreach (var paramter in additonalPrams.Where(i => i.ParameterState == AuthParameterState.TokenClaim).ToList())
            {
                // TokenClaim parameters are appended after all UI fields, and their stored value
                // is translated against the connector settings rather than read from the form.
                var paramValue = ConnectorParamHelper.TranslateParamater(ParamConnector(ConnectorAuthorisationModel.Instance.SystemConnector), paramter.Value);
                AddParameter(paramBuilder, paramter, paramValue);
            }
           
            // For example, fields "tenant" = "a b" and "region" = "eu" give
            // "tenant=a+b&region=eu".
            return paramBuilder.ToString();
        }

        private void AddParameter(StringBuilder paramBuilder, ConnectorAuthParameter additionalParameter, string value)
        {
            // Adds "&" only between pairs, so the fragment has no leading separator.
            if (paramBuilder.Length > 0)
            {
                paramBuilder.Append("&");
                              
            }

            // Only the value is URL-encoded; the parameter id is appended as stored.
            paramBuilder.Append(additionalParameter.Id + "=" + HttpUtility.UrlEncode(value));
        }

        private void GenerateDynamicControls(ConnectorAuthorise authObject)
        {
            // get full list of additional parameter  metadata from auth object
            List<ConnectorAuthParameter> additonalPrams = authObject.AdditionalParameters;

            // cast as dynamic field so we can render
            List<AdditionalParamField> fieldMeta = GenerateDynamicFields(additonalPrams);


            // form UI/URL are fixed size
            for (int i = 0; i < MAX_ADDITIONAL_FLD_COUNT; i++)
            {
                // Uses the same index pairing as AdditionalParameterUrl; placeholders for slots
                // beyond the field count are left untouched.
                if (i < fieldMeta.Count)
                {
                    // get field meta data
                    DynamicField fldMeta = fieldMeta[i];
                    ConnectorAuthParameter fld = additonalPrams.Where(p => p.ParameterState != AuthParameterState.TokenClaim).ElementAt(i);

                    string fldNo  = (i + 1).ToString("00"); // get subsequent field place holder
                    string phName = $"DynamicFld{fldNo}Placeholder"; // create placeholder for field on form 
                    PlaceHolder ph = FindControl(phName) as PlaceHolder;

                    if (ph != null)
                    {
                        if (fldMeta.IsEnabled)
                        {
                            UIControl uiControl = DynamicUIFactory.GenerateUIInstance(fldMeta);
                            // Read-only parameters get a disabled control that still shows their
                            // value.
                            uiControl.IsEnabled = !fldMeta.ReadOnly;
                            uiControl.FormatControlType = eRuntimeFormat.eFormFormat;
                            uiControl.GenerateControl(ph);

                            // Seeds the control with the parameter's value translated against the
                            // connector settings; this runs in Page_Init on every request.
                            uiControl.SetControlValue(ph, ConnectorParamHelper.TranslateParamater(ParamConnector(ConnectorAuthorisationModel.Instance.SystemConnector), fld.Value));
                        }
                        else
                        {
                           // Hides the slot when its field metadata is disabled.
                           ph.Visible = false;
                        }

                    }


                }
            }
        }

        /// <summary>The cached connector's settings in the form ConnectorParamHelper reads them.</summary>
        private static Pelrobex.Data.Repository.SystemConnection.SystemConnector ParamConnector(SystemConnector connector)
        {
            // Copies id, user id, password, connection string and company id into a new repository
            // connector for ConnectorParamHelper.
            return new Pelrobex.Data.Repository.SystemConnection.SystemConnector
            {
                Id = connector.Id, UserId = connector.UserId, Password = connector.Password,
                ConnectionString = connector.ConnectionString, CompanyId = connector.CompanyId
            };
        }

        private List<AdditionalParamField> GenerateDynamicFields(List<ConnectorAuthParameter> additionalParameters)
        {
           // Each non-TokenClaim parameter becomes a 100-length string field keyed by its id and
           // labelled with its description. The field is read-only when the parameter's state is
           // ReadOnly.
           return additionalParameters.Where(i=>i.ParameterState != AuthParameterState.TokenClaim).Select(i=> new AdditionalParamField()
            {
                FieldType = DynamicFieldType.eStringFld,
                FieldDefinition = "isContextual:False|length:100|",
                InternalFieldId = i.Id,
                FormattedName = i.Description,
                IsEnabled = true,
                ReadOnly = i.ParameterState == AuthParameterState.ReadOnly
            }).ToList();
        }



        // interface needs to be implemented to get code gen to work. The code gen is only goinf to have its schema set with the OnInit event and will not be saved.
        private class AdditionalParamField : DynamicField
        {
            public override void Save()
            {
               
            }
        }

    }
}
