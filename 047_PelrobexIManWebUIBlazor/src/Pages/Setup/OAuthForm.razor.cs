using Microsoft.AspNetCore.Components;
using Pelrobex.Data.Model.OAuth;
using Pelrobex.InternalServices.EntityCheck.Model;
using Pelrobex.InternalServices.OAuthBff.Model;
using Pelrobex.IManWebUI.Blazor.Components;
using Pelrobex.IManWebUI.Blazor.Components.HttpHeader;
using Pelrobex.IManWebUI.Blazor.Components.MonacoEditor;
using Pelrobex.IManWebUI.Blazor.Components.Secrets;
using Pelrobex.IManWebUI.Blazor.Helper;
using Pelrobex.IManWebUI.Blazor.Model;
using Pelrobex.IManWebUI.Blazor.Pages.Setup.Authorisation;
using Pelrobex.IManWebUI.Blazor.Services;
using Pelrobex.Utils;
using Pelrobex.Utils.Secrets;
using Syncfusion.Blazor.DropDowns;
using Syncfusion.Blazor.Inputs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http.Json;
using System.Text.Json;
using System.Threading.Tasks;
using HttpHeader = Pelrobex.IManWebUI.Blazor.Components.HttpHeader;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup
{
    public partial class OAuthEditForm : ComponentBase
    {
        private const string OAUTH_REVEAL_AREA = "OAuth";
        private const string TOKEN_REQUEST_SETTINGS_FIELD = "TokenRequestSettings";
        private const string TOKEN_REQUEST_HEADERS_FIELD = "TokenRequestHeaders";
        private const string REFRESH_REQUEST_SETTINGS_FIELD = "RefreshRequestSettings";
        private const string CONTENT_TYPE_HEADER = "Content-Type";
        private const string MIME_TYPE_FORM_URL = "application/x-www-form-urlencoded";
        private const string MIME_TYPE_JSON = "application/json";
        private const string AUTHORIZATION_HEADER = "Authorization";

        private readonly OAuthValidator _oAuthUrlValidator = new OAuthValidator();

        [Inject]
        protected IOAuthRegistrationHandler OAuthRegistrationHandler
        {
            get;
            set;
        }

        [Inject]
        protected IEntityCheckRequestProcessor EntityCheckRequestProcessor
        {
            get;
            set;
        }

        [Parameter]
        public OAuthViewModelDto OAuthConfig
        {
            get;
            set;
        }

        protected HttpHeadersControl HttpHeadersControl
        {
            get;
            set;
        }

        protected HttpHeaderList HttpHeaderList
        {
            get;
            set;
        }

        protected HttpHeadersControl BodyParametersControl
        {
            get;
            set;
        }

        protected internal HttpHeaderList BodyParametersList
        {
            get;
            set;
        }



        protected HttpHeadersControl AuthHttpHeadersControl
        {
            get;
            set;
        }

        protected HttpHeaderList AuthRequestHeaderList
        {
            get;
            set;
        }


        protected HttpHeadersControl RefreshHeadersControl
        {
            get;
            set;
        }

        protected HttpHeaderList RefreshBodyList
        {
            get;
            set;
        }



        /// <summary>
        /// Configuration for token request headers
        /// </summary>
        protected HttpHeaderConfiguration TokenHeaderConfiguration
        {
            get;
            set;
        }

        /// <summary>
        /// Configuration for body parameters (simple or advanced mode)
        /// </summary>
        protected HttpHeaderConfiguration BodyParameterConfiguration
        {
            get;
            set;
        }

        /// <summary>
        /// Configuration for refresh body parameters
        /// </summary>
        protected HttpHeaderConfiguration RefreshParameterConfiguration
        {
            get;
            set;
        }

        /// <summary>
        /// Configuration for authorization request headers
        /// </summary>
        protected HttpHeaderConfiguration AuthHeaderConfiguration
        {
            get;
            set;
        }

        /// <summary>
        /// Result from OAuth connection test
        /// </summary>
        protected TestResult TestResult
        {
            get;
            set;
        }

        /// <summary>
        /// Currently selected tab index
        /// </summary>
        protected int SelectedTab
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the body jsonvalidation error message
        /// </summary>
        protected string BodyJsonValidationError
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the flow type options.
        /// </summary>
        protected List<FlowTypeOption> FlowTypeOptions
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the body type options.
        /// </summary>
        protected List<BodyTypeOption> BodyTypeOptions
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the message shown when a submission is rejected because a secret is still masked.
        /// </summary>
        protected string AuthoriseMessage
        {
            get;
            private set;
        }


        /// <summary>
        /// Gets or sets the connection timeout in seconds.
        /// </summary>
        protected double ConnectionTimeoutSeconds
        {
            get;
            set;
        }


        /// <summary>
        /// Handles the submit method
        /// </summary>
        /// <returns>The task containing the task result</returns>
        protected async Task<OAuthRegistrationResponse> HandleSubmit()
        {
            // Sync body from grid before save.
            OAuthConfig.Body = ConvertHeaderListToDictionary(BodyParametersList);

            AuthoriseMessage = null;

            try
            {
                // The masked checks run before any other DTO field is overwritten. A rejected
                // submit leaves the headers and refresh body exactly as they were.
                MaskedSecretGuard.RequireTyped(OAuthConfig.Body, "client secret or password");

                if (HttpHeaderSecrets.HasMasked(OAuthConfig.TokenRequestHeaders, SecretDictionaryKind.Headers)
                    || HttpHeaderSecrets.HasMasked(OAuthConfig.RefreshRequestBody, SecretDictionaryKind.Body))
                    throw new InvalidOperationException(
                        MaskedSecretGuard.MessageFor("authorisation header or refresh secret"));
            }
            catch (InvalidOperationException invalidOperation)
            {
                // The message is stored and the view is re-rendered before the exception is
                // rethrown. The caller still sees the failure, and the form shows why saving was
                // blocked.
                AuthoriseMessage = invalidOperation.Message;
                StateHasChanged();
                throw;
            }

            // This must follow the Body assignment above, because SyncBodyJsonFromGrid builds
            // BodyJson from OAuthConfig.Body.
            SyncBodyJsonFromGrid();
            OAuthConfig.TokenRequestHeaders = ConvertHeaderListToDictionary(HttpHeaderList);
            OAuthConfig.AuthRequestHeaders = ConvertHeaderListToDictionary(AuthRequestHeaderList);

            // The refresh body is synced only after the masked check, which looked at the stored
            // RefreshRequestBody rather than the grid.
            OAuthConfig.RefreshRequestBody = ConvertHeaderListToDictionary(RefreshBodyList);

            OAuthRegistrationViewModelRequest request = new OAuthRegistrationViewModelRequest
            {
                Entity = OAuthConfig
            };
            return await OAuthRegistrationHandler.Register(request, "RegisterOauthAuthentication");
        }

        /// <summary>
        /// Flattens <see cref="OAuthViewModelDto.Body"/> into <see cref="BodyParametersList"/>.
        /// </summary>
        internal void InitializeTokenRequestBodyParameters()
        {
            // A new list is created on every call, so repeated initialisation never stacks rows.
            BodyParametersList = new HttpHeaderList();

            // Advanced → rows from BodyJson. Simple → use persisted Body, or the flow template when empty.
            if (!OAuthConfig.IsFormUrl)
            {
                if (!string.IsNullOrWhiteSpace(OAuthConfig.BodyJson))
                {
                    try
                    {
                        OAuthConfig.Body = OAuthJsonBodyBuilder.Flatten(OAuthConfig.BodyJson);
                    }
                    catch (Exception)
                    {
                        // Any exception from Flatten is swallowed here, so malformed JSON shows as
                        // zero body rows.
                        OAuthConfig.Body = new Dictionary<string, string>();
                    }
                }
                else if (OAuthConfig.Body == null)
                {
                    OAuthConfig.Body = new Dictionary<string, string>();
                }

                foreach (KeyValuePair<string, string> pair in OAuthConfig.Body)
                {
                    BodyParametersList.Add(new HttpHeader.HttpHeaderItem(pair.Key, pair.Value));
                }

                return;
            }


            // A null or empty body is filled from the template of the current flow.
            // GetMinimalBodyTemplate fills BodyParametersList as a side effect, so no separate
            // loop is needed on this path.
            if (OAuthConfig.Body == null || OAuthConfig.Body.Count == 0)
            {
                OAuthConfig.Body = GetMinimalBodyTemplate();
            }
            else
            {
                foreach (KeyValuePair<string, string> pair in OAuthConfig.Body)
                {
                    BodyParametersList.Add(new HttpHeader.HttpHeaderItem(pair.Key, pair.Value));
                }
            }
        }

        internal void InitializeRefreshBodyParameters()
        {
            RefreshBodyList = new HttpHeaderList();

            if (OAuthConfig.RefreshRequestBody == null || OAuthConfig.RefreshRequestBody.Count == 0)
            {
                // A copy is taken so that later edits, such as Clear on a switch to two-legged,
                // never change the shared static template.
                OAuthConfig.RefreshRequestBody = GetRefreshBodyTemplate();
                return;
            }

            foreach (KeyValuePair<string, string> pair in OAuthConfig.RefreshRequestBody)
            {
                RefreshBodyList.Add(new HttpHeader.HttpHeaderItem(pair.Key, pair.Value));
            }
        }

        /// <summary>
        /// These dictionaries are static and shared by every form instance. Callers copy them into
        /// a list or a new dictionary before editing.
        /// </summary>
        public static class OAuthBodyTemplates
        {
            /// <summary>
            /// Template for the client-credentials flow
            /// </summary>
            public static Dictionary<string, string> TwoLeggedTemplate
            {
                get;
            } = new Dictionary<string, string>
            {
                { "grant_type", "client_credentials" },
                { "client_id", "" },
                { "client_secret", "" }
            };

            /// <summary>
            /// Template for the authorization-code flow (without response_type)
            /// </summary>
            public static Dictionary<string, string> ThreeLeggedTemplate
            {
                get;
            } = new Dictionary<string, string>
            {
                { "grant_type", "authorization_code" },
                { "code", "" },
                { "redirect_uri", "" } ,
                                { "client_id", "" },

                { "client_secret", "" }
            };

            public static Dictionary<string, string> ThreeLeggedProxyRequestTemplate
            {
                get;
            } = new Dictionary<string, string>
            {
                { "grant_type", "refresh_token" },
                { "refresh_token", "" }
            };
        }

        /// <summary>
        /// Sends the connection test for the given configuration to the entity check service.
        /// </summary>
        internal async Task TestOAuthConnection(OAuthViewModelDto oauthConfig)
        {
            // The old result is cleared first, so a call that throws before the check finishes
            // never leaves a stale outcome on screen.
            TestResult = null;

            // This changes the caller's DTO, not a copy, so the cleared paths and synced body stay
            // on the passed object after the test.
            if (oauthConfig.FlowType == OAuthFlowType.TwoLegged)
            {
                oauthConfig.RefreshPath = null;
                oauthConfig.ExpiryPath = null;
            }

            // The DTO is built from the current state of the body and header controls.
            oauthConfig.Body = ConvertHeaderListToDictionary(BodyParametersList);

            // This depends on the Body assignment just above. Note that it reads OAuthConfig, not
            // the oauthConfig parameter.
            SyncBodyJsonFromGrid();

            oauthConfig.TokenRequestHeaders = ConvertHeaderListToDictionary(HttpHeaderList);
            oauthConfig.AuthRequestHeaders = ConvertHeaderListToDictionary(AuthRequestHeaderList);

            OAuthCheckRequest oaCheckRequest = new OAuthCheckRequest
            {
                OAuthViewModelDto = oauthConfig,
                AuthorisationId = OAuthRegistrationHandler?.OAuthAuthorisationState?.AuthorisationId ?? Guid.Empty
            };

            TestResult = await EntityCheckRequestProcessor.Process<OAuthCheckRequest, TestResult>(oaCheckRequest, "HttpOAuthCheck");

            // The tab switch and re-render happen before a failure is thrown, so the results tab
            // is visible even when the test fails.
            if (TestResult != null)
            {
                // Switch to the results tab so the outcome is shown.
                SelectedTab = 1;
                StateHasChanged();
            }

            if (TestResult != null && !TestResult.Ok)
            {
                // A failed check becomes an exception carrying the service's message. A null
                // result is returned silently.
                throw new Exception(TestResult.ExceptionMessage);
            }
        }

        /// <summary>
        /// Handler for flow type dropdown change
        /// </summary>
        /// <param name="args">The arguments.</param>
        /// <returns>The task containing the task result</returns>
        private async Task OnFlowTypeChanged(ChangeEventArgs<OAuthFlowType, FlowTypeOption> args)
        {
            Console.WriteLine($"Flow type changed to: {args.Value}");

            // The ternary picks the template of the flow being left, not the one being entered.
            // Choosing ThreeLegged means the body still matches the TwoLegged template if the user
            // never edited it, and the other way round.
            Dictionary<string, string> activeTemplate = args.Value == OAuthFlowType.ThreeLegged
                ? OAuthBodyTemplates.TwoLeggedTemplate
                : OAuthBodyTemplates.ThreeLeggedTemplate;

            OAuthConfig.FlowType = args.Value;

            // Preserve user-configured parameters (for example scope, client_id)
            // when switching OAuth flow types. Only replace the body when it
            // clearly matches the previously active flow template.
            if (AreHeadersEquivalent(BodyParametersList, activeTemplate))
            {
                // The list is cleared first because GetMinimalBodyTemplate appends rows to
                // BodyParametersList instead of creating a new list. Without the clear, the
                // template rows would be added after the old ones.
                BodyParametersList.Clear();
                OAuthConfig.Body = GetMinimalBodyTemplate();

                // GetRefreshBodyTemplate also appends to RefreshBodyList, so the list must be
                // emptied first for the same reason.
                RefreshBodyList.Clear();
                OAuthConfig.RefreshRequestBody = GetRefreshBodyTemplate();
            }
            else
            {
                OAuthConfig.Body = ConvertHeaderListToDictionary(BodyParametersList);
                OAuthConfig.RefreshRequestBody = ConvertHeaderListToDictionary(RefreshBodyList);
            }

            // This runs after the body step, so a two-legged config always loses its authorise
            // URL, PKCE, refresh body and token paths, whichever branch ran above.
            if (OAuthConfig.FlowType == OAuthFlowType.TwoLegged)
            {
                OAuthConfig.AuthoriseURL = string.Empty;
                OAuthConfig.UsePkce = false;
                // RefreshRequestBody is always a fresh dictionary at this point, built from a list
                // conversion. Clearing it therefore never touches the shared static template.
                OAuthConfig.RefreshRequestBody.Clear();
                OAuthConfig.RefreshPath = null;
                OAuthConfig.ExpiryPath = null;
            }

            await InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// Converts the header list to dictionary.
        /// </summary>
        /// <param name="headerList">The header list.</param>
        /// <returns>The resulting dictionary</returns>
        private Dictionary<string, string> ConvertHeaderListToDictionary(HttpHeaderList headerList)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            if (headerList != null)
            {
                foreach (HttpHeader.HttpHeaderItem item in headerList)
                {
                    // When two rows share a name, the last row wins, so the dictionary can hold
                    // fewer entries than the grid. Values go through SerializedHeaderValue, not the raw
                    // display value.
                    result[item.HeaderName] = item.SerializedHeaderValue;
                }
            }

            return result;
        }

        /// <summary>
        /// Determines whether the headers are equivalent.
        /// </summary>
        /// <param name="headerList">The header list.</param>
        /// <param name="comparison">The comparison.</param>
        /// <returns>True if successful; otherwise, false</returns>
        private bool AreHeadersEquivalent(HttpHeaderList headerList, Dictionary<string, string> comparison)
        {
            // Two nulls count as equal. A single null never matches.
            if (headerList == null && comparison == null)
                return true;

            if (headerList == null || comparison == null)
                return false;

            // Equal counts plus a key lookup for every row make this an exact match in both
            // directions whenever the row names are unique.
            if (headerList.Count != comparison.Count)
                return false;

            foreach (HttpHeader.HttpHeaderItem item in headerList)
            {
                if (!comparison.TryGetValue(item.HeaderName, out string comparisonValue) ||
                    item.SerializedHeaderValue != comparisonValue)
                {
                    return false;
                }
            }

            return true;
        }

        private void ValidateUrls()
        {
            // Warnings are rebuilt from scratch on each call. A null config therefore leaves no
            // warnings at all.
            _urlWarnings = new Dictionary<string, string>();
            if (OAuthConfig == null) return;

            var result = _oAuthUrlValidator.Validate(OAuthConfig);
            foreach (var failure in result.Errors)
            {
                // Only URL properties are kept, and only the first failure for each one, so each
                // field shows at most one message.
                if ((failure.PropertyName == nameof(OAuthConfig.AuthoriseURL)
                     || failure.PropertyName == nameof(OAuthConfig.TokenURL)
                     || failure.PropertyName == nameof(OAuthConfig.TestUrl))
                    && !_urlWarnings.ContainsKey(failure.PropertyName))
                {
                    _urlWarnings[failure.PropertyName] = failure.ErrorMessage;
                }
            }
        }

        private Dictionary<string, string> GetMinimalBodyTemplate()
        {
            // Any flow that is not ThreeLegged gets the client-credentials template.
            Dictionary<string, string> template = OAuthConfig.FlowType == OAuthFlowType.ThreeLegged
                ? OAuthBodyTemplates.ThreeLeggedTemplate
                : OAuthBodyTemplates.TwoLeggedTemplate;

            foreach (KeyValuePair<string, string> pair in template)
            {
                BodyParametersList.Add(new HttpHeaderItem(pair.Key, pair.Value));
            }

            // The result is built from the list, not from the static template, so the caller gets
            // its own dictionary. Any rows already in the list are included.
            return ConvertHeaderListToDictionary(BodyParametersList);
        }

        private Dictionary<string, string> GetRefreshBodyTemplate()
        {
            foreach (KeyValuePair<string, string> pair in OAuthBodyTemplates.ThreeLeggedProxyRequestTemplate)
            {
                RefreshBodyList.Add(new HttpHeader.HttpHeaderItem(pair.Key, pair.Value));
            }

            return ConvertHeaderListToDictionary(RefreshBodyList);
        }

        private Dictionary<string, string> _urlWarnings = new Dictionary<string, string>();



        protected class FlowTypeOption
        {
            public OAuthFlowType Value
            {
                get;
                set;
            }

            public string Text
            {
                get;
                set;
            }
        }

        protected class BodyTypeOption
        {
            public bool Value
            {
                get;
                set;
            }

            public string Text
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Initializes the headers.
        /// </summary>
        private void InitializeHeaders()
        {
            HttpHeaderList = new HttpHeaderList();

            if (OAuthConfig?.TokenRequestHeaders is not null)
            {
                foreach (KeyValuePair<string, string> header in OAuthConfig.TokenRequestHeaders)
                {
                    HttpHeaderList.Add(new HttpHeader.HttpHeaderItem(header.Key, header.Value));
                }
            }
        }

        private void InitializeAuthHeaders()
        {
            AuthRequestHeaderList = new HttpHeaderList();

            if (OAuthConfig?.AuthRequestHeaders is not null)
            {
                foreach (KeyValuePair<string, string> header in OAuthConfig.AuthRequestHeaders)
                {
                    AuthRequestHeaderList.Add(new HttpHeader.HttpHeaderItem(header.Key, header.Value));
                }
            }
        }

        /// <summary>
        /// Assembles <see cref="OAuthViewModelDto.BodyJson"/> from the body grid when advanced mode is active.
        /// </summary>
        private void SyncBodyJsonFromGrid()
        {
            // In form-url mode BodyJson is left untouched.
            if (OAuthConfig.IsFormUrl)
            {
                return;
            }

            try
            {
                OAuthConfig.BodyJson = OAuthJsonBodyBuilder.Assemble(OAuthConfig.Body);
                BodyJsonValidationError = null;
            }
            catch (InvalidOperationException validationException)
            {
                // Assembly errors are shown in the form instead of thrown. Saving and testing go
                // on with the previous BodyJson.
                BodyJsonValidationError = validationException.Message;
            }
        }
    }
}
