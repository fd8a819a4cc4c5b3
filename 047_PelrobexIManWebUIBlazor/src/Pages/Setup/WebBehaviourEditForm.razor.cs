/*
 * Edit form for a web behaviour that exposes header settings and a test request built from the
 * behaviour, runs a server-side check of the behaviour, and copies edited headers back into it.
 * The check goes through the injected entity check processor. Its result is kept in
 * WebserviceRequestResult for display, and the check throws when that result reports failure.
 * After the first render the form starts JavaScript anchor navigation, and NavigateToAnchorAsync
 * asks the same script to scroll to an element. DisposeAsync releases the JavaScript module
 * reference and the .NET object reference when they are present.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using Pelrobex.Data.Model.WebBehaviours;
using Pelrobex.IManWebUI.Blazor.Components.HttpHeader;
using Pelrobex.IManWebUI.Blazor.Components.HttpRequestMetrialisation;
using Pelrobex.IManWebUI.Blazor.Model;
using Pelrobex.InternalServices.EntityCheck.Model;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup
{
    public partial class WebBehaviourEditForm : ComponentBase, IAsyncDisposable
    {
        #region Private Constants

        /// <summary>
        /// Scope name given to the header component as RevealArea, together with the behaviour id
        /// as RevealId.
        /// </summary>
        private const string REVEAL_AREA = "WebserviceBehaviour";

        /// <summary>
        /// Name of the Headers property, passed as DictionaryField so the header configuration
        /// points at WebBehaviourDto.Headers.
        /// </summary>
        private const string HEADERS_FIELD = nameof(WebBehaviourDto.Headers);

        #endregion Private Constants

        #region Private Fields

        private IEntityCheckRequestProcessor entityCheckRequestProcessor;
        private IJSRuntime jSRuntime;
        private WebserviceRequestResult webserviceRequestResult;
        private HttpHeaderList httpHeaderList;
        private string _baseUrlWarning;
        private string _testUrlWarning;
        private IJSObjectReference _anchorNavigationModule;
        private DotNetObjectReference<WebBehaviourEditForm> _objRef;
        private IReadOnlyDictionary<string, string> _revealedHeaders;

        #endregion Private Fields

        #region Injected Properties

        /// <summary>
        /// Behaviour being edited, and OnHttpHeaderUpdated writes headers into this same instance.
        /// </summary>
        [Parameter] public WebBehaviourDto WebBehaviour { get; set; }

        [Inject] protected IEntityCheckRequestProcessor EntityCheckRequestProcessor { get => entityCheckRequestProcessor; set => entityCheckRequestProcessor = value; }

        [Inject] protected IJSRuntime JSRuntime { get => jSRuntime; set => jSRuntime = value; }

        #endregion Injected Properties

        #region Protected Properties

        protected WebserviceRequestResult WebserviceRequestResult { get => webserviceRequestResult; set => webserviceRequestResult = value; }

        /// <summary>
        /// Header list used as the Headers of the test request, which OnHttpHeaderUpdated copies
        /// into the behaviour. The test URL is BaseUrl plus TestUrl with a leading slash ensured:
        /// base "B" with test "ping" or "/ping" both give "B/ping", and an empty test gives just
        /// "B".
        /// </summary>
        protected HttpHeaderList HttpHeaderList { get => httpHeaderList; set => httpHeaderList = value; }

        /// <summary>
        /// A new configuration is built on every read. Secret headers (secret, password,
        /// authorisation and the like) are shown masked, and revealing them is scoped to REVEAL_AREA.
        /// </summary>
        protected HttpHeaderConfiguration HeaderConfiguration => new()
        {
            MaskSecretHeaders = true,
            ShowRevealAll = true,
            RevealArea = REVEAL_AREA,
            RevealId = WebBehaviour?.BehaviourId,
            DictionaryField = HEADERS_FIELD
        };

        /// <summary>
        /// The test request: a GET of the test URL under the base URL, with the headers.
        /// </summary>
        public MaterialisedRequest RequestMaterialisation => new()
        {
            Method = Pelrobex.Resources.HttpMethod.Get,
            Url = (string.IsNullOrEmpty(WebBehaviour.BaseUrl) ? string.Empty : WebBehaviour.BaseUrl) + (string.IsNullOrEmpty(WebBehaviour.TestUrl) ? string.Empty : (WebBehaviour.TestUrl.StartsWith("/") ? WebBehaviour.TestUrl : "/" + WebBehaviour.TestUrl)),
            Headers = HttpHeaderList
        };

        #endregion Protected Properties

        #region Overridden Methods

        /// <summary>
        /// The null checks let disposal run even when the JavaScript module or the .NET object
        /// reference was never created.
        /// </summary>
        public async ValueTask DisposeAsync()
        {
            if (_anchorNavigationModule != null)
            {
                await _anchorNavigationModule.DisposeAsync();
            }

            _objRef?.Dispose();
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // JavaScript interop is called only after rendering, and only once per component
            // instance.
            if (firstRender)
            {
                try
                {
                    // A failure is written to the error console and not rethrown, so the form
                    // still renders without anchor navigation.
                    await JSRuntime.InvokeVoidAsync("Pelrobex.AnchorNavigation.initialize");
                }
                catch (Exception ex)
                {
                    // Log the error but don't prevent the page from loading
                    Console.Error.WriteLine($"Error initializing anchor navigation: {ex.Message}");
                }
            }
        }

        #endregion Overridden Methods

        #region Database Events

        /// <summary>
        /// Called by the check button to test the webservice behaviour
        /// </summary>
        protected async Task OnCheckWebserviceBehaviour(WebBehaviourDto webBehaviour)
        {
            // Clearing the result first keeps an outcome from an earlier check off the screen
            // while this one runs.
            WebserviceRequestResult = null;
            // The processor is addressed by the name WebserviceBehaviourCheck and returns a
            // WebserviceRequestResult for the given behaviour.
            WebserviceRequestResult result = await EntityCheckRequestProcessor.Process<WebBehaviourDto, WebserviceRequestResult>(webBehaviour, "WebserviceBehaviourCheck");
            WebserviceRequestResult = result;
            if (!WebserviceRequestResult.Ok)
            {
                // The failed result is rendered before throwing, so its details stay visible to
                // whoever handles the exception, and the message falls back to a fixed text when
                // ExceptionMessage is null.
                StateHasChanged();
                await Task.Yield(); // Ensures the render pass is flushed before the exception is raised.
                throw new Exception(WebserviceRequestResult.ExceptionMessage ?? "Webservice behaviour test failed");
            }
        }

        /// <summary>
        /// Called to update the behaviour's headers from the header list
        /// </summary>
        protected async Task OnHttpHeaderUpdated()
        {
            // The whole Headers dictionary is replaced by the converted header list rather than
            // merged into.
            WebBehaviour.Headers = (Dictionary<string, string>)HttpHeaderList;
            // Nothing is awaited in practice, and the completed task only satisfies the async
            // signature.
            await Task.CompletedTask;
        }

        #endregion Database Events

        #region Anchor Event handling

        private async Task NavigateToAnchorAsync(string id)
        {
            // Delegates scrolling to the script initialised in OnAfterRenderAsync, passing the
            // element id unchanged.
            await JSRuntime.InvokeVoidAsync("Pelrobex.AnchorNavigation.scrollToId", id);
        }

        #endregion Anchor Event handling
    }
}
