using System.Net.Http.Json;
using Microsoft.AspNetCore.Components;
using Pelrobex.Data.Model.WebBehaviours;
using Pelrobex.IManWebUI.Blazor.Components.Common;
using Pelrobex.IManWebUI.Blazor.Components.HttpHeader;
using Pelrobex.Utils;
using Syncfusion.Blazor.DropDowns;

namespace Pelrobex.IManWebUI.Blazor.Components.IOControllers;

public partial class HttpIOControllerPanel : ComponentBase
{
    // Property-dictionary keys for the fields the panel doesn't promote to typed
    // parameters.
    private const string PROP_WSBEHAVIOUR    = "wsbehaviour";
    private const string PROP_HTTP_HEADERS   = "httpheaders";
    private const string PROP_URL            = "url";
    private const string PROP_ENCODING       = "encoding";
    private const string PROP_INSERT_OP      = "insertop";
    private const string PROP_UPDATE_FIELD   = "updatefield";
    private const string PROP_MODIFY_URL     = "modifyurl";
    private const string PROP_MODIFY_OP      = "modifyop";
    private const string PROP_CONTENT_TYPE   = "contenttype";
    private const string PROP_READ_OP        = "readpostop";
    private const string PROP_READ_TEMPLATE  = "readposttemplate";
    private const string PROP_EVALUATE       = "evaluate";
    private const string PROP_PROXY          = "proxy";   // Unused — emit empty

    private const string DEFAULT_ENCODING    = "utf-8";

    [Inject] protected IHttpClientFactory HttpClientFactory { get; set; } = default!;

    // Snapshot of the dictionary currently applied to our fields. OnParametersSetAsync
    // compares the incoming reference against this snapshot to avoid redundant syncs
    // caused by our own emit cycle looping back through Blazor's parameter binding.
    private Dictionary<string, string>? _observedProperties;

    /// <summary>
    /// The full property bag for this controller.  See HttpIOControllerPanel emit / sync
    /// code for the canonical key names.
    /// </summary>
    [Parameter] public Dictionary<string, string>? Properties { get; set; }

    /// <summary>
    /// Field ids currently visible at the template's top level, shown as a validation
    /// aid in the request-body editor.
    /// </summary>
    [Parameter] public List<string>? TopRecordFieldIds { get; set; }

    /// <summary>
    /// Full transform input record set (top → leaf), passed through unchanged to
    /// <c>MergeFieldEditor.Records</c>.
    /// </summary>
    [Parameter] public List<MergeFieldRecord>? Records { get; set; }

    /// <summary>
    /// The node's full transform wire hash, threaded through to
    /// <c>MergeFieldEditor.TransformHash</c>.
    /// </summary>
    [Parameter] public string? TransformHash { get; set; }

    /// <summary>
    /// Gates the writable UI surface (behaviour dropdown clickable, headers
    /// editable, request body buttons live).
    /// </summary>
    [Parameter] public bool Enabled { get; set; }

    // -------------------------------------------------------------------------
    // Connection-type-driven gates
    //
    // The XML/CSV/FixedWidth IO controllers delegate HTTP behaviour to this
    // panel.  The parent picks which of these to set; everything else is
    // derived from local field state.
    // -------------------------------------------------------------------------

    /// <summary>Show behaviour + headers + URL + write ops + evaluate.  False for Csv connections (no live HTTP behaviour).</summary>
    [Parameter] public bool ShowAdvancedHttp { get; set; } = true;

    /// <summary>
    /// Show content-type dropdown.  Xml connections set this; CSV/FW do not
    /// (single-record body is fixed CSV/FW with no content-type choice).
    /// </summary>
    [Parameter] public bool ShowContentType { get; set; } = true;

    /// <summary>
    /// <c>true</c> for a connection wired as a "read" controller. False for
    /// "write" controllers and standalone. Drives Emit's readpostop /
    /// readposttemplate / evaluate vs insertop / modifyop / updatefield /
    /// contenttype emission.
    /// </summary>
    [Parameter] public bool ReadMode { get; set; }

    /// <summary>Returns true when any of the advanced HTTP fields (url, write op pair, evaluate) should render.</summary>
    private bool ShowBehaviourAndHeaders => ShowAdvancedHttp;

    /// <summary>
    /// True when the chosen Write Operation actually uses the request body —
    /// Insert (anything except OnlyModify) or Modify (anything except
    /// OnlyInsert).  When false, the request body label/buttons hide and
    /// Emit clears the body, since the runtime won't send it.
    /// </summary>
    private bool RequestBodyApplies
    => ReadMode
        ? _readOp is 0 or 1  // GetOrPost / PostOnly send the body
        : _insertOp != 6 || _modifyOp != 2;

    private string?                         _behaviourId;
    private HttpHeaderList                  _headers   = new();
    private string?                         _url;
    private string                          _encoding  = DEFAULT_ENCODING;

    // Write Operation — split into two dropdowns (insert / modify), and each
    // dropdown grows an extra option ("Don't write") that gates the other.
    // Don't-write is implicit in "other == 2" / "other == 6"; no separate
    // visibility checkboxes.
    //
    // Insert: 0 Preferred PUT/POST falls, 1 Preferred POST falls, 2 Preferred PUT
    //         falls, 3 PUT only, 4 POST only, 5 Always, 6 Don't write.
    // Modify: 0 Modify if exists, 1 Always modify, 2 Don't write.
    private int _insertOp = 6;
    private string?                         _updateField;
    // Fields we no longer expose in the UI but still round-trip via properties
    // so XML imports that supplied them aren't silently dropped on save.
    private string?                         _modifyUrl;
    private int                             _modifyOp = 2;   // 2 = Don't write (default)
    private int                             _contentType = 0;  // 0 = Xml, 1 = Json
    // Read-mode mirror fields. Only serialised when ReadMode is true.
    private int                             _readOp = 0;              // 0 = Get or Post, 1 = Post only, 2 = Unspecified

    private string?                         _readTemplate;
    private bool                            _evaluate = false;

    private WebBehaviourDto?                _behaviour;
    private SfDropDownList<string, WebBehaviourDto>? _behaviourDropDown;
    private List<KeyValuePair<int, string>> _writeOperationItems = [];
    private List<KeyValuePair<int, string>> _readOperationItems = [];
    private List<KeyValuePair<int, string>> _contentTypeItems = [];

    [Parameter] public EventCallback<Dictionary<string, string>> PropertiesChanged { get; set; }

    protected override async Task OnParametersSetAsync ()
    {
        // Re-apply incoming properties when the parent passes a different
        // Dictionary instance than what we last observed. The reference-
        // equality check is what prevents the emit→parent→re-render loop:
        // every EmitAsync constructs a fresh dictionary, so the round-trip
        // arrives as a new reference and the inner branch skips itself.
        if (Properties is not null && !ReferenceEquals(Properties, _observedProperties))
        {
            // Record the reference before syncing so the dictionary this panel builds in
            // EmitAsync, when bound back by the parent, is not applied twice. A parent that
            // mutates the same instance in place will not trigger a re-sync.
            _observedProperties = Properties;
            SyncFromProperties();
            // The behaviour is reloaded here because the sync may have changed _behaviourId; with
            // an empty id LoadBehaviourAsync clears _behaviour without a request.
            await LoadBehaviourAsync();
        }

        await base.OnParametersSetAsync();
    }

    private void SyncFromProperties ()
    {
        if (Properties is null) return;

        static string Get (Dictionary<string, string> d, string k, string fallback = "") => d.GetValueOrDefault(k, fallback);
        static int    GetInt (Dictionary<string, string> d, string k, int fallback = 0) =>
            int.TryParse(d.GetValueOrDefault(k)?.Trim() ?? string.Empty, out var v) ? v : fallback;

        _behaviourId   = Get(Properties, PROP_WSBEHAVIOUR);
        _headers       = ConnectionStringParser.ParseStringIntoTokens(Get(Properties, PROP_HTTP_HEADERS), true);
        // URL-like fields are edited as stored; EmitAsync writes _url back as held.
        _url           = Get(Properties, PROP_URL);
        // A blank or whitespace-only encoding falls back to utf-8; any other value is kept as
        // given, untrimmed and unvalidated.
        _encoding      = string.IsNullOrWhiteSpace(Get(Properties, PROP_ENCODING))
                            ? DEFAULT_ENCODING
                            : Get(Properties, PROP_ENCODING);
        _insertOp      = GetInt(Properties, PROP_INSERT_OP, 6);   // default Don't-write
        _updateField   = Get(Properties, PROP_UPDATE_FIELD);
        _modifyUrl     = Get(Properties, PROP_MODIFY_URL);
        // Empty modifyop pairs with insertop == 6 (Don't write Insert) — both
        // halves of the pair must agree, so when we sync from a bag where
        // insertop is Don't write, force modifyop to its Don't-write value too.
        _modifyOp      = _insertOp == 6 ? 2 : GetInt(Properties, PROP_MODIFY_OP, 2);
        _contentType   = GetInt(Properties, PROP_CONTENT_TYPE, 0);

        // Read-mode properties.
        _readOp          = GetInt(Properties, PROP_READ_OP, 0);
        _readTemplate    = Get(Properties, PROP_READ_TEMPLATE);
        // Anything that isn't a parseable boolean, including empty, reads as false.
        _evaluate        = bool.TryParse(Get(Properties, PROP_EVALUATE), out var ev) && ev;
    }

    private async Task EmitAsync ()
    {
        var dict = new Dictionary<string, string>
        {
            [PROP_WSBEHAVIOUR]   = _behaviourId ?? string.Empty,
            [PROP_HTTP_HEADERS]  = ConnectionStringParser.ToKeyValueString(_headers, true),
            [PROP_URL]           = _url ?? string.Empty,
            [PROP_ENCODING]      = _encoding ?? DEFAULT_ENCODING,
            [PROP_PROXY]         = string.Empty   // Unused, kept as empty for round-trip parity
        };

        if (ReadMode)
        {
            dict[PROP_READ_OP]        = _readOp.ToString();
            // The template is kept in memory but emitted empty while the read op sends no body, so
            // flipping the op back restores it on the next emit.
            dict[PROP_READ_TEMPLATE]  = RequestBodyApplies ? (_readTemplate ?? string.Empty) : string.Empty;
            dict[PROP_EVALUATE]       = _evaluate.ToString();
        }
        else
        {
            // Specific-op choices pass through unchanged so the runtime decides.
            // When Insert is Don't-write, updatefield, modifyurl and modifyop
            // are emitted empty.
            var insertDontWrite = _insertOp == 6;
            dict[PROP_INSERT_OP]     = _insertOp.ToString();
            // updatefield and modifyurl are blanked on emit only; the in-memory values survive, so
            // switching insert back from Don't write emits them again.
            dict[PROP_UPDATE_FIELD]  = insertDontWrite ? string.Empty : (_updateField ?? string.Empty);
            dict[PROP_MODIFY_URL]    = insertDontWrite ? string.Empty : (_modifyUrl ?? string.Empty);
            // Empty rather than "2" is written when insert is Don't write; SyncFromProperties
            // restores 2 from the insert value, so the round trip stays consistent.
            dict[PROP_MODIFY_OP]     = insertDontWrite ? string.Empty : _modifyOp.ToString();
            dict[PROP_CONTENT_TYPE]  = _contentType.ToString();
        }

        await PropertiesChanged.InvokeAsync(dict);
    }

    // -------------------------------------------------------------------------
    // Webservice behaviour loading
    // -------------------------------------------------------------------------

    protected override Task OnInitializedAsync ()
    {
        // Don't seed defaults here.  Seeding at init would echo through EmitAsync
        // on every Configure click; loading from Properties preserves the stored
        // state until the user makes a real edit.
        SetOperationItems(ReadMode);
        // Properties have normally not been applied yet on init, so _behaviourId is usually null
        // here and this only clears _behaviour; the real load happens in OnParametersSetAsync.
        return LoadBehaviourAsync();
    }

    protected override Task OnAfterRenderAsync (bool firstRender)
        => firstRender ? RefreshBehaviourAsync() : Task.CompletedTask;

    private async Task RefreshBehaviourAsync ()
    {
        if (_behaviourDropDown is not null)
        {
            await _behaviourDropDown.RefreshDataAsync();
        }
        await LoadBehaviourAsync();
        // Needed because this runs after render, where Blazor does not re-render on its own after
        // the awaited load.
        StateHasChanged();
    }

    private async Task LoadBehaviourAsync ()
    {
        if (string.IsNullOrEmpty(_behaviourId))
        {
            _behaviour = null;
            return;
        }

        try
        {
            var client = HttpClientFactory.CreateClient("authorizedClient");
            var url = $"entityPersistence/WebserviceBehaviour/{_behaviourId}";
            // A missing or failed behaviour leaves _behaviour null rather than surfacing an error;
            // the id itself is kept and still emitted.
            _behaviour = await client.GetFromJsonAsync<WebBehaviourDto>(url);
        }
        catch (Exception ex)
        {
            Console.WriteLine($"Error loading webservice behaviour: {ex.Message}");
            _behaviour = null;
        }
    }

    private async Task WebBehaviourValueChanged (ChangeEventArgs<string, WebBehaviourDto> args)
    {
        // Only user-driven changes emit; programmatic value sets during data refresh would
        // otherwise write the property bag back unprompted.
        if (args.IsInteracted)
        {
            // A cleared selection becomes an empty id, which LoadBehaviourAsync treats as no
            // behaviour.
            _behaviourId = args.Value ?? string.Empty;
            await LoadBehaviourAsync();
            await EmitAsync();
        }
    }

    // -------------------------------------------------------------------------
    // Field change handlers
    // -------------------------------------------------------------------------

    private async Task OnHeadersChanged ()
    {
        await EmitAsync();
    }

    private async Task OnInsertOpChanged (ChangeEventArgs<int, KeyValuePair<int, string>> args)
    {
        // Re-selecting the current value emits nothing, which avoids a redundant PropertiesChanged
        // round trip.
        if (args.Value == _insertOp) return;
        _insertOp = args.Value;
        await EmitAsync();
    }

    private async Task OnModifyUrlChanged (string? value)
    {
        _modifyUrl = value;
        await EmitAsync();
    }

    private async Task OnModifyOpChanged (ChangeEventArgs<int, KeyValuePair<int, string>> args)
    {
        if (args.Value == _modifyOp) return;
        _modifyOp = args.Value;
        await EmitAsync();
    }

    private async Task OnContentTypeChanged (ChangeEventArgs<int, KeyValuePair<int, string>> args)
    {
        if (args.Value == _contentType) return;
        _contentType = args.Value;
        await EmitAsync();
    }

    private async Task OnReadOpChanged (ChangeEventArgs<int, KeyValuePair<int, string>> args)
    {
        if (args.Value == _readOp) return;
        _readOp = args.Value;
        await EmitAsync();
    }

    private async Task OnUpdateFieldChanged (ChangeEventArgs<string, string> args)
    {
        // Normalise to string.Empty rather than null.
        var value = args.Value ?? string.Empty;
        // Because the incoming null is normalised first, a null from the dropdown counts as equal
        // to an already-empty field and emits nothing.
        if (value == _updateField) return;
        _updateField = value;
        await EmitAsync();
    }

    private async Task OnEncodingChanged (string? value)
    {
        // Stored as given; a null encoding is emitted as utf-8 by EmitAsync.
        _encoding = value;
        await EmitAsync();
    }

    private async Task OnUrlChanged (string? value)
    {
        _url = value;
        await EmitAsync();
    }

    private async Task OnContentChanged (string? value)  // Read-template path
    {
        _readTemplate = value;
        await EmitAsync();
    }

    private async Task OnEvaluateChanged (bool value)
    {
        _evaluate = value;
        await EmitAsync();
    }

    /// <summary>
    /// The readMode argument is not consulted; all three lists are built regardless. Keys match the
    /// integer codes stored in insertop, readpostop and contenttype.
    /// </summary>
    void SetOperationItems (bool readMode)
    {
        _writeOperationItems = [
            new KeyValuePair<int, string>(0, "Preferred PUT/POST falls"),
            new KeyValuePair<int, string>(1, "Preferred POST falls"),
            new KeyValuePair<int, string>(2, "Preferred PUT falls"),
            new KeyValuePair<int, string>(3, "PUT only"),
            new KeyValuePair<int, string>(4, "POST only"),
            new KeyValuePair<int, string>(5, "Always"),
            new KeyValuePair<int, string>(6, "Don't write")
        ];
        _readOperationItems = [
            new KeyValuePair<int, string>(0, "GET or POST"),
            new KeyValuePair<int, string>(1, "POST only"),
            new KeyValuePair<int, string>(2, "Unspecified"),
        ];
        _contentTypeItems = [
            new KeyValuePair<int, string>(0, "XML"),
            new KeyValuePair<int, string>(1, "JSON"),
        ];
    }
}
