using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Pelrobex.IManWebUI.Blazor.Data;
using Pelrobex.IManWebUI.Blazor.Model;
using Pelrobex.Utils.Secrets;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.Popups;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pelrobex.IManWebUI.Blazor.Components.HttpHeader;

public partial class HttpHeaderControl : ComponentBase
{
    [Inject]
    protected IServiceProvider Services { get; set; }

    private SfDialog Dialog;
    private FluentValidator<HttpHeaderItemValidator> Validator;
    private EditForm EditForm;
   

    public static List<AuthorisationType> AuthorisationTypes { get; } = new()
    {
        AuthorisationType.Basic,
        AuthorisationType.Bearer
    };

    // ----- Reveal (admin-gated) -----

    private const string REVEAL_UNAVAILABLE = "Revealing stored secrets is not available here.";
    private const string BEARER_PREFIX = "Bearer ";

    // Whether this control handled OK or Cancel (set by Show/OK/Cancel). When the dialog closes any
    // other way, OnDialogClose fires the callback (false) so the caller stops waiting.
    private bool _isCallbackHandled;

    // UI state
    private bool _showSecret;
    private bool _revealing;
    private string _revealError;

    // Snapshot of the masked value while revealed.
    private string _maskedBeforeReveal;
    private string _revealedPlain;



    protected string Title => (IsAdd ? "Add Custom Header" : "Edit Custom Header");

    protected bool IsAdd { get; set; }

    // A {label:key} token marks this as a persisted secret; a plaintext header has none.
    protected bool IsSecretItem => Item != null && Item.IsSecretHeader;

    // Can the secret be revealed right now? A persisted secret needs a configured reveal area and an admin;
    // a row reading back as masked can also be revealed by an admin through that same area.
    protected bool CanRevealStored
    {
        get
        {
            // Without a reveal area there is nowhere to send the request, so this returns false
            // whatever the admin flag says.
            if (Configuration == null || string.IsNullOrWhiteSpace(Configuration.RevealArea))
            {
                return false;
            }
            // Item is not null-checked here; the caller reaches this only after Show has ensured
            // an Item exists.
            return Configuration.IsAdmin && (IsSecretItem || Item.IsMaskedValue);
        }
    }

    // The qualifier a reveal request carries (the part after ':' in the secret token).
    protected string RevealField
    {
        get
        {
            // Without a ':' the token carries no qualifier, so the reveal is sent with a null
            // field.
            if (IsSecretItem && Item.Materialisation.IndexOf(':') >= 0)
            {
                return Item.Materialisation.Split(':')[1];
            }
            return null;
        }
    }

    /// <summary>
    /// The part before the first ':' in the token, or the whole token when there is no ':'.
    /// </summary>
    protected string RevealKey => IsSecretItem ? Item.Materialisation.Split(':')[0] : null;

    protected bool ShowSecret => _showSecret;

    protected bool ShowsStoredMask =>
        ShowSecret && !Item.IsAuthorization && Item.IsMaskedValue;

    protected Dictionary<string, object> SecretInputAttributes => new()
    {
        { "autocomplete", "off" },
        { "autocorrect", "off" },
        { "autocapitalize", "off" },
        { "spellcheck", "false" }
    };

    /// <summary>
    /// A secret token is always shown as its raw token, so a stored secret's value is never
    /// substituted in for display.
    /// </summary>
    protected string Materialisation =>
        Item != null && IsSecretItem ? Item.Materialisation
        : ShowSecret ? Item.HeaderValue
        : (Item.DisplayMaterialisation ?? Item.HeaderValue);

    protected bool Revealing => _revealing;

    protected string RevealError => _revealError;

    protected bool IsRevealed => Item != null && Item.Revealed;

    protected string SecretToggleTitle => IsRevealed ? "Hide secret" : "Reveal secret";

    protected string NameError => _nameError;
    private string _nameError;

    protected Dictionary<string, string[]> KnownHeaders => new()
    {
        ["Accept"] = new[] { "application/json", "*/*" },
        ["Accept-Encoding"] = new[] { "gzip, deflate, br", "identity" },
        ["Accept-Language"] = new[] { "en-GB,en;q=0.9" },
        ["Connection"] = new[] { "keep-alive", "close" },
        ["Content-Type"] = new[] { "application/json", "application/x-www-form-urlencoded", "text/plain" },
        ["Cache-Control"] = new[] { "no-cache" },
        ["Host"] = new[] { "api.example.com" },
        ["Referer"] = new[] { "https://app.example.com" },
        ["User-Agent"] = new[] { "Pelrobex/1.0" },
        ["Authorization"] = Array.Empty<string>(),
        ["X-Api-Key"] = Array.Empty<string>(),
        ["X-API-Version"] = new[] { "v1" },
        ["X-Request-Id"] = Array.Empty<string>()
    };

    protected string[] DefaultHeaderValues
    {
        get
        {
            // Suggestions are only offered when adding; the lookup is case-sensitive, so "accept"
            // gets none.
            if (IsAdd && Item != null && KnownHeaders.TryGetValue(Item.HeaderName ?? string.Empty, out var values))
            {
                return values;
            }
            return Array.Empty<string>();
        }
    }

    [Parameter]
    public HttpHeaderItem Item { get; set; }

    [Parameter]
    public Func<bool, Task> OnConfirm { get; set; }

    // The reveal request's area and id, shared with the parent control.
    [Parameter]
    public HttpHeaderConfiguration Configuration { get; set; }

    // True when a header with this name (other than the one being edited) already exists — the parent
    // supplies it so a header can't be added twice.
    [Parameter]
    public Func<string, bool> NameInUse { get; set; }

    public async Task Show(bool isAdd)
    {
        IsAdd = isAdd;
        // Cleared on every open so a close from the previous showing can't suppress the callback
        // for this one.
        _isCallbackHandled = false;
        // Clears reveal state left from an earlier showing, so a reused control doesn't open with
        // a plaintext value.
        ResetReveal();
        if (Item == null)
        {
            Item = new HttpHeaderItem(string.Empty, string.Empty);
        }
        await Dialog.ShowAsync();
    }

    public async Task Cancel()
    {
        // Set before hiding, because hiding raises OnDialogClose, which would otherwise fire
        // OnConfirm(false) a second time.
        _isCallbackHandled = true;
        await Dialog.HideAsync();
        if (OnConfirm != null)
        {
            await OnConfirm(false);
        }
    }

    public async Task Ok()
    {
        _nameError = null;
        // The duplicate check only runs when adding; an edit keeps its own name and the parent
        // excludes that row.
        if (IsAdd && NameInUse != null && NameInUse(Item.HeaderName))
        {
            _nameError = $"A header named '{Item.HeaderName}' already exists; edit that row instead.";
            StateHasChanged();
            return;
        }
        // A missing form or context counts as invalid, so the dialog stays open.
        if (EditForm?.EditContext?.Validate() == true)
        {
            if (IsRevealed)
            {
                // The mask is put back before confirming, so the plaintext value is never what the
                // caller receives.
                HideRevealed();
            }
            _isCallbackHandled = true;
            await Dialog.HideAsync();
            if (OnConfirm != null)
            {
                await OnConfirm(true);
            }
        }
    }

    // If the dialog closed without Ok/Cancel being handled, fire OnConfirm(false) so the caller stops waiting.
    private async void OnDialogClose(Syncfusion.Blazor.Popups.CloseEventArgs args)
    {
        // Fires only when the dialog closed some other way, such as Escape or the close button.
        if (!_isCallbackHandled && OnConfirm != null)
        {
            await OnConfirm(false);
        }
    }

    protected async Task RevealStored()
    {
        _revealError = null;
        _revealing = true;
        try
        {
            var client = Services.GetService(typeof(ISecretRevealClient)) as ISecretRevealClient
                         ?? throw new InvalidOperationException(REVEAL_UNAVAILABLE);
            // Any failure, including a missing client, ends in the catch, and the message is shown
            // in the dialog.
            var revealed = await client.RevealSecretAsync(Configuration.RevealArea, Configuration.RevealId, RevealField, RevealKey);
            var plain = FieldValueOf(revealed);

            // Snapshot the mask so it can be put back when the value is hidden again.
            _maskedBeforeReveal = Item.HeaderValue;
            _revealedPlain = plain;
            Item.HeaderValue = plain;
            Item.Revealed = true;
            _showSecret = true;
        }
        catch (Exception ex)
        {
            _revealError = ex.Message;
        }
        finally
        {
            _revealing = false;
        }
    }

    // Only strip a 'Bearer ' prefix when our stored value actually carries one. A bare token is taken verbatim.
    private string FieldValueOf(string revealed)
    {
        if (Item != null && Item.Materialisation != null && Item.Materialisation.StartsWith(BEARER_PREFIX))
        {
            // Strips the prefix only when both the stored value and the revealed value start with
            // "Bearer ".
            return revealed != null && revealed.StartsWith(BEARER_PREFIX) ? revealed.Substring(BEARER_PREFIX.Length) : revealed;
        }
        return revealed;
    }

    protected void HideRevealed()
    {
        // If nothing was captured, the current value stays, since there is no mask to restore.
        if (_maskedBeforeReveal != null)
        {
            Item.HeaderValue = _maskedBeforeReveal;
        }
        _maskedBeforeReveal = null;
        _revealedPlain = null;
        Item.Revealed = false;
        _showSecret = false;
    }

    protected void ResetReveal()
    {
        if (Item != null && Item.Revealed)
        {
            HideRevealed();
        }
        _showSecret = false;
        _revealing = false;
        _revealError = null;
        _maskedBeforeReveal = null;
        _revealedPlain = null;
    }

    protected async Task Toggle()
    {
        if (IsRevealed)
        {
            HideRevealed();
        }
        else if (SecretMask.IsMasked(Item.HeaderValue) && CanRevealStored)
        {
            await RevealStored();
        }
        else
        {
            _showSecret = !_showSecret;
        }
    }
}
