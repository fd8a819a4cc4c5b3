/*
 * Backs an edit form for one webservice lookup. The query URL is split into named parameter
 * tokens, and each parameter edit rewrites the lookup's URL and a preview URL with the values
 * filled in. Header edits are copied onto the lookup, and both kinds of edit cancel the shared
 * token source and replace it. The test action sends the lookup and the current parameter names
 * and values to the entity check processor, keeps the result and throws when the result is not Ok.
 * ApplyExpandoParameters has to run before OnTestAsync, because the test reads the parameters it
 * builds and the field is null until then.
 */
using Microsoft.AspNetCore.Components;
using Pelrobex.Data.Model.WebserviceLookup;
using Pelrobex.Data.Model.Types;
using Pelrobex.InternalServices.EntityCheck.Model;
using Pelrobex.IManWebUI.Blazor.Components;
using Pelrobex.IManWebUI.Blazor.Model;
using System.Threading;
using Pelrobex.IManWebUI.Blazor.Utils;
using Pelrobex.IManWebUI.Blazor.Components.HttpRequestMetrialisation;
using Pelrobex.IManWebUI.Blazor.Components.HttpHeader;
using ExpandoStringParameter = Pelrobex.IManWebUI.Blazor.Components.ExpandoStringParameter;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup;

public partial class WebserviceLookupEditForm : ComponentBase
{
    #region Privates

    private const string REVEAL_AREA = "WebserviceLookup";

    private const string HEADERS_FIELD = "Headers";

    /// <summary>
    /// Query URL with the current parameter values substituted, recomputed on every parameter
    /// change.
    /// </summary>
    private string? _materialisedUrl;
    private ExpandoStringParameter _urlExpandoString;
    private string? _currentInput;
    private string? _queryUrlWarning;
    /// <summary>
    /// Replaced rather than reset after cancelling, so a token handed out earlier reports
    /// cancellation after any later URL or header edit.
    /// </summary>
    private CancellationTokenSource _cancellation = new();
    private IReadOnlyDictionary<string, string>? _revealedHeaders;

    #endregion

    #region Parameter Properties


    [Parameter]
    public WebserviceLookupDto WebserviceLookup { get; set; }


    #endregion

    #region Injected Properties

    [Inject]
    protected IEntityCheckRequestProcessor EntityCheckRequestProcessor { get; set; }

    #endregion

    #region Properties

    protected HttpHeaderList HttpHeaderList { get; set; }

    /// <summary>
    /// A new configuration is built on every read, so RevealId follows whichever lookup is bound at
    /// that moment, and is null when none is.
    /// </summary>
    protected HttpHeaderConfiguration HeaderConfiguration => new()
    {
        MaskSecretHeaders = true,
        ShowRevealAll = true,
        RevealArea = REVEAL_AREA,
        RevealId = WebserviceLookup?.LookupId,
        DictionaryField = HEADERS_FIELD
    };

    protected WebserviceRequestResult? WebserviceRequestResult { get; set; }

    public string? WebserviceBehaviourId { get; set; }

    public MaterialisedRequest RequestMaterialisation { get; }
 
    #endregion

    #region LifeCycle Events

    protected void ApplyExpandoParameters()
    {
        // An empty string stands in for a null QueryUrl, so both the stored text and the tokenizer
        // receive a non-null value.
        _urlExpandoString = new ExpandoStringParameter()
        {
            ExpandoString = WebserviceLookup.QueryUrl ?? string.Empty,
            ExpandoParameters = ExpandoStringParser.TokenizeExpandoString(WebserviceLookup.QueryUrl ?? string.Empty)
        };
    }

    protected async Task RevealExpandoString(ExpandoParameterChangeArgs e)
    {
        WebserviceLookup.QueryUrl = e.ExpandoString;
        _materialisedUrl = ExpandoStringParser.TransformString(WebserviceLookup.QueryUrl, e.ExpandoParameters);

        // Validation runs after QueryUrl is replaced, so it checks the newly edited text.
        ValidateQueryUrl();
        _cancellation.Cancel();
        _cancellation = new CancellationTokenSource();
        // Neither handler awaits real work, so awaiting a completed task lets each one finish
        // synchronously.
        await Task.CompletedTask;
    }

    protected async Task Materialise()
    {
        WebserviceLookup.Headers = HttpHeaderList;
        _cancellation.Cancel();
        _cancellation = new CancellationTokenSource();
        await Task.CompletedTask;
    }

    protected async Task OnTestAsync(WebserviceLookupDto webserviceLookupDto)
    {
        // Cleared first, so that if Process throws, no result from an earlier test is left in
        // place.
        WebserviceRequestResult = null;

        // Converts editor parameters into the checking service's own parameter type; only Name and
        // Value are carried over.
        var parameters = _urlExpandoString.ExpandoParameters.Select(x => new Pelrobex.InternalServices.EntityCheck.Model.ExpandoStringParameter()
        {
            Name = x.Name,
            Value = x.Value
        }).ToList();

        var webRequest = new WebserviceLookupRequest()
        { 
            Lookup = webserviceLookupDto, 
            Parameters = parameters
        };

        var result = await EntityCheckRequestProcessor.Process<WebserviceLookupRequest, WebserviceRequestResult>(webRequest, "WebserviceLookupCheck");
        WebserviceRequestResult = result;

        if (!WebserviceRequestResult.Ok)
        {
            // The failed result is rendered, and control yields to let that render happen, before
            // the exception reaches the caller.
            StateHasChanged();

            await Task.Yield();

            // A fixed message is used when the result carries no exception text.
            throw new Exception(WebserviceRequestResult.ExceptionMessage ?? $"Webservice lookup test failed");

        }
    }

    #endregion
}
