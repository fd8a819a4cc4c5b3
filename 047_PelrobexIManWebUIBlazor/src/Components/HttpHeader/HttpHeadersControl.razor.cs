using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.JSInterop;
using Pelrobex.Data.Model;
using Pelrobex.IManWebUI.Blazor.Components.FormValue;
using Pelrobex.IManWebUI.Blazor.Data;
using Pelrobex.IManWebUI.Blazor.Model;

namespace Pelrobex.IManWebUI.Blazor.Components.HttpHeader;

/// <summary>
/// Provides a Blazor component for managing and displaying HTTP header name-value-pairs. Uses
/// <see cref="Pelrobex.IManWebUI.Blazor.Components.HttpHeader.HttpHeaderControl"/> as the supporting form, where
/// users can view, add, edit, and remove header entries.
/// </summary>
/// <remarks>If a configuration is supplied, masked header values can be revealed through
/// <see cref="ISecretRevealClient"/>; the revealed clear values are raised for the caller to apply.</remarks>
public partial class HttpHeadersControl : ComponentBase
{
    private const string DEFAULT_ID = "Headers";
    private const string REVEAL_UNAVAILABLE = "Revealing stored secrets is not available here.";

    private HttpHeaderControl HttpHeaderControl;
    private Dictionary<string, string> _revealed;
    private string _revealError;
    private bool _revealing;
    private string _observedSnapshot;

    [Inject]
    protected IServiceProvider Services { get; set; }

    [Parameter] public string ID { get; set; }

    [Parameter] public virtual HttpHeaderList Headers { get; set; }

    [Parameter] public virtual EventCallback HeadersChanged { get; set; }

    [Parameter]
    public HttpHeaderConfiguration Configuration { get; set; }

    [Parameter]
    public EventCallback<IReadOnlyDictionary<string, string>> RevealedChanged { get; set; }

    private HttpHeaderItem CurrentEditItem { get; set; }
    private bool IsAdd { get; set; }

    public bool IsRevealed => _revealed != null;

    public IReadOnlyDictionary<string, string> RevealedValues => _revealed;

    protected bool Revealing => _revealing;

    protected string RevealError => _revealError;

    protected string RevealAllButtonId => ID + "_RevealAll";

    /// <summary>
    /// <c>true</c> while at least one present row's value is still masked.
    /// </summary>
    protected bool HasMaskedRows =>
        !IsRevealed && Headers != null && Headers.Any(r => r.IsMaskedValue);

    protected bool HasSecretRows =>
        Configuration != null && HasMaskedRows && (Headers?.Any(r => !r.IsMaskedValue) ?? false);

    protected bool ShowRevealAll =>
        Configuration is {ShowRevealAll: true} && Configuration.CanReveal && HasMaskedRows;

    // A row that names a header; a row left without a name is not sent.
    private static bool IsPresentRow(HttpHeaderItem row) => !string.IsNullOrWhiteSpace(row.HeaderName);

    private async Task AddRowAsync()
    {
        // A new entry starts with empty name and value; the dialog fills them in before
        // confirmation adds it.
        CurrentEditItem = new HttpHeaderItem(string.Empty, string.Empty);
        IsAdd = true;

        HttpHeaderControl.Item = CurrentEditItem;
        await HttpHeaderControl.Show(IsAdd);
    }

    private async Task EditRowAsync(HttpHeaderItem args)
    {
        // Edits work on a copy, so cancelling the dialog leaves the list entry untouched.
        CurrentEditItem = new HttpHeaderItem(args.HeaderName, args.SerializedHeaderValue);
        IsAdd = false;

        HttpHeaderControl.Item = CurrentEditItem;
        await HttpHeaderControl.Show(IsAdd);
    }

    private async Task DropDownOnConfirmAsync(bool ok)
    {
        if (ok)
        {
            // An add whose name already exists falls through to the update branch and overwrites
            // that entry instead of adding a duplicate.
            if (IsAdd && !Headers.ContainsName(HttpHeaderControl.Item.HeaderName))
            {
                Headers.Add(HttpHeaderControl.Item);
            }
            else
            {
                // Names are matched ignoring case, so "Authorization" and "authorization" count as
                // one header.
                var item = Headers.First(r =>
                    string.Equals(r.HeaderName, HttpHeaderControl.Item.HeaderName, StringComparison.OrdinalIgnoreCase));

                // Apply edits onto the actual list entry rather than replacing the object, so downstream
                // references to the entry stay valid.
                item.AuthorisationType = HttpHeaderControl.Item.AuthorisationType;
                item.AuthPrefix = HttpHeaderControl.Item.AuthPrefix;
                item.BasicUser = HttpHeaderControl.Item.BasicUser;
                item.HeaderValue = HttpHeaderControl.Item.HeaderValue;

                // CurrentEditItem is cleared only here, after an edit; after an add it still
                // points at the added entry.
                CurrentEditItem = null;
            }

            // Any change to the list invalidates revealed values, which are keyed by header name.
            await ClearRevealed();
        }

        // The parent is notified even when the dialog was cancelled.
        StateHasChanged();

        await HeadersChanged.InvokeAsync();
    }

    private async Task RemoveRowAsync(HttpHeaderItem item)
    {
        Headers.Remove(item);
        await ClearRevealed();
        await HeadersChanged.InvokeAsync();
    }

    /// <summary>
    /// Only raises RevealedChanged when something was revealed, so repeated calls are silent.
    /// </summary>
    private async Task ClearRevealed()
    {
        if (_revealed != null)
        {
            _revealed = null;
            await RevealedChanged.InvokeAsync(null);
        }
    }

    /// <summary>
    /// Toggles the reveal state. When values are revealed they are cleared; otherwise the clear value of every
    /// present header row is resolved (masked rows through <see cref="ISecretRevealClient"/>) into
    /// <see cref="RevealedValues"/> and raised through <see cref="RevealedChanged"/>.
    /// </summary>
    private async Task RevealAllAsync()
    {
        if (IsRevealed)
        {
            await ClearRevealed();
            return;
        }

        // A previous error is cleared before a new attempt so it does not linger after a success.
        _revealError = null;
        _revealing = true;

        try
        {
            // Keys ignore case to match how header names are compared elsewhere in this control.
            var clear = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            // The snapshot via ToList keeps the loop stable while awaits yield control during
            // reveals.
            foreach (var row in Headers.Where(IsPresentRow).ToList())
            {
                if (!row.IsMaskedValue)
                {
                    clear[row.HeaderName] = row.SerializedHeaderValue;
                    continue;
                }

                // Without reveal permission, masked rows are left out of the result rather than
                // failing the whole reveal.
                if (!Configuration.CanReveal)
                {
                    continue;
                }

                // The client is resolved optionally, so a host without it gets a readable error
                // instead of an injection failure.
                var client = Services.GetService<ISecretRevealClient>();

                if (client == null)
                {
                    throw new InvalidOperationException(REVEAL_UNAVAILABLE);
                }

                clear[row.HeaderName] = await client.RevealSecretAsync(
                    Configuration.RevealArea,
                    Configuration.RevealId,
                    Configuration.RevealFieldFor(row.HeaderName),
                    Configuration.RevealKeyFor(row.HeaderName));
            }

            // Results are published only after every row resolved; one failure leaves nothing
            // revealed.
            _revealed = clear;
            await RevealedChanged.InvokeAsync(_revealed);
        }
        catch (Exception ex)
        {
            // Any failure is shown as a message instead of propagating out of the UI event
            // handler.
            _revealError = ex.Message;
        }
        finally
        {
            // Always reset, so the reveal button is usable again after an error.
            _revealing = false;
        }
    }
}
