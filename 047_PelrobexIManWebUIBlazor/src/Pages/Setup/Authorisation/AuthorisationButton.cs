/*
 * Runs an authorisation flow for a connector in a popup window as soon as the component
 * initialises. Initialisation imports a JavaScript module, then either builds a setup-page URL
 * carrying the connector configuration, or asks the AuthoriseAsync callback for a redirect URI.
 * OpenAuthWindow has the module open the popup, passing a .NET reference the script can use to
 * call AuthObjectChanged. Once the popup opens, the component joins two broadcast channels, and a
 * result message there settles ButtonState as Success or Failure. DisposeAsync leaves the
 * channels, releases the popup and frees the .NET reference.
 */
using System.Text;
using System.Text.Json;
using Blazor.BroadcastChannel;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.JSInterop;
using Pelrobex.Connectors;
using Pelrobex.InternalServices.OAuthBff.Model;
using Pelrobex.IManWebUI.Blazor.Components;
using Pelrobex.IManWebUI.Blazor.Model;
using Pelrobex.Utils.DTO;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup.Authorisation;

public partial class AuthorisationButton : ComponentBase, IAsyncDisposable
{
    [Inject]
    protected IBroadcastChannelService BroadcastChannelService { get; set; } = null!;

    [Inject]
    protected IJSRuntime JSRuntime { get; set; } = null!;

    [Inject]
    protected NavigationManager NavigationManager { get; set; } = null!;

    [Inject]
    protected IOAuthRegistrationHandler OAuthRegistrationHandler { get; set; } = null!;

    [Parameter]
    public Func<Task>? PrepareAuthoriseAsync { get; set; }

    [Parameter]
    public Func<Task<OAuthRegistrationResponse>>? AuthoriseAsync { get; set; }

    [Parameter]
    public bool Enabled { get; set; }

    [Parameter]
    public ConnectorAuthorise? ConnectorAuthorise { get; set; }

    [Parameter]
    public SystemConnectorDTO? SystemConnector { get; set; }

    /// <summary>
    /// Becomes InProgress once the popup opens, then Success or Failure when a result message
    /// arrives; AuthObjectChanged only resets InProgress back to NotStarted.
    /// </summary>
    internal TestButtonState ButtonState { get; set; }

    const string JS_MODULE_PATH = "./js/auth-popup-manager.js";
    const string SETUP_PAGE_URL = "/Setup/Authorisation/ConnectorAuthorisationSetup";
    /// <summary>
    /// Created once and handed to the script so it can call back into this instance.
    /// </summary>
    DotNetObjectReference<AuthorisationButton>? _authButtonReference;
    IBroadcastChannel? _broadcastChannel;
    IBroadcastChannel? _authIdBroadcastChannel;
    IJSObjectReference? _jsModule;
    TestButton _button = null!;

    public async ValueTask DisposeAsync()
    {
        if (_broadcastChannel is not null)
            await _broadcastChannel.DisposeAsync();

        if (_authIdBroadcastChannel is not null)
            await _authIdBroadcastChannel.DisposeAsync();

        if (_jsModule is not null)
        {
            // Runs before the module is disposed, since the call needs the module to still be
            // alive.
            await _jsModule.InvokeVoidAsync("releaseAuthWindow");
            await _jsModule.DisposeAsync();
        }

        _authButtonReference?.Dispose();
    }

    protected override async Task OnInitializedAsync()
    {
        // The ??= guards mean a repeated initialisation reuses the existing reference and module
        // instead of creating new ones.
        _authButtonReference ??= DotNetObjectReference.Create(this);

        _jsModule ??= await JSRuntime.InvokeAsync<IJSObjectReference>("import", JS_MODULE_PATH);

        // The setup-page route is taken only with a configuration that has scopes or parameters;
        // otherwise the callback supplies the redirect.
        if (ConnectorAuthorise is not null && HasScopesOrParameters())
        {
            // If PrepareAuthoriseAsync is provided, call it before authorisation
            if (PrepareAuthoriseAsync != null)
            {
                await PrepareAuthoriseAsync();
            }

            // Build query string with connector configuration
            var jsonOptions = new JsonSerializerOptions
            {
                PropertyNamingPolicy = JsonNamingPolicy.CamelCase
            };
            // Camel-cased JSON is Base64-encoded and then escaped, because Base64 output can
            // contain '+', '/' and '=', which would otherwise be misread in a query string.
            var configJson = JsonSerializer.Serialize(ConnectorAuthorise, jsonOptions);
            var encodedConfig = Convert.ToBase64String(Encoding.UTF8.GetBytes(configJson));

            var url = new StringBuilder(SETUP_PAGE_URL);
            url.Append($"?config={Uri.EscapeDataString(encodedConfig)}");
            url.Append($"&authType={Uri.EscapeDataString(ConnectorAuthorise.AuthoriseId)}");

            // Include SystemConnector if provided
            if (SystemConnector is not null)
            {
                var connectorJson = JsonSerializer.Serialize(SystemConnector, jsonOptions);
                var encodedConnector = Convert.ToBase64String(Encoding.UTF8.GetBytes(connectorJson));
                url.Append($"&connector={Uri.EscapeDataString(encodedConnector)}");
            }

            // Resolved against the application's base URI, so the relative setup path becomes a
            // full URL for the popup.
            var absoluteUri = NavigationManager.ToAbsoluteUri(url.ToString()).ToString();
            await OpenAuthWindow(absoluteUri);
        }
        else
            await AuthoriseDirect();
    }

    async Task OpenAuthWindow(
    string url)
    {
        // A false result means the window could not be opened; the user is alerted and progress
        // ends without joining any channel.
        var success =
        await _jsModule!.InvokeAsync<bool>(
        "openFocusAuthWindow",
        url,
        _authButtonReference);

        if (!success)
        {
            await JSRuntime.InvokeVoidAsync("alert",
            BlazorUIRsrc.AUTH_POPUP_BLOCKED);

            await _button!.EndProgress();
            return;
        }

        // Channels are joined only after the popup opens, so no result is listened for when
        // nothing was launched.
        await SetupBroadcastChannel();
        ButtonState = TestButtonState.InProgress;
    }

    [JSInvokable]
    public async Task AuthObjectChanged()
    {
        if (ButtonState == TestButtonState.InProgress)
            ButtonState = TestButtonState.NotStarted;

        await _button!.EndProgress();
        StateHasChanged();
    }

    /// <summary>
    /// Performs direct authorisation via API call and opens redirect URL.
    /// </summary>
    async Task AuthoriseDirect()
    {
        // The direct route depends entirely on this callback, so its absence is an error rather
        // than a silent no-op.
        if (AuthoriseAsync is null)
            throw new InvalidOperationException(
                "AuthoriseAsync must be provided.");

        var result = await AuthoriseAsync();
        await OpenAuthWindow(result.RedirectUri);
    }

    async Task SetupBroadcastChannel()
    {
        // The null checks make repeated opens reuse each channel, so a handler is never attached
        // twice.
        if (_broadcastChannel is null)
        {
            _broadcastChannel =
            await BroadcastChannelService
            .CreateOrJoinAsync("authorisation:result");

            _broadcastChannel.Message += OnAuthorisationResult;
        }

        if (_authIdBroadcastChannel is null)
        {
            _authIdBroadcastChannel =
            await BroadcastChannelService
            .CreateOrJoinAsync("authorisation:id");

            _authIdBroadcastChannel.Message += OnAuthorisationId;
        }
    }

    /// <summary>
    /// Reads the raw message as text and deserializes it case-insensitively, so both "success" and
    /// "Success" bind; empty text is ignored.
    /// </summary>
    async void OnAuthorisationResult(object? sender, BroadcastChannelMessageEventArgs e)
    {
        var root = e.Data.RootElement;
        var tokenJson = root.ToString();

        if (!string.IsNullOrEmpty(tokenJson))
        {
            var success = JsonSerializer.Deserialize<OAuthSuccessMessage>(tokenJson,
                new JsonSerializerOptions { PropertyNameCaseInsensitive = true });

            // On failure the stored authorisation state is cleared, so a failed attempt leaves
            // nothing behind.
            if(success.Success==false)
                OAuthRegistrationHandler.OAuthAuthorisationState.Clear();

            ButtonState = success.Success ? TestButtonState.Success : TestButtonState.Failure;
            await _button.EndProgress();
            StateHasChanged();
        }
    }

}

/// <summary>
/// Shape of the payload on the result channel; only the Success flag is read.
/// </summary>
public class OAuthSuccessMessage
{
    public bool Success { get; set; }
}

public class AuthorisationIdMessage
{
    /// <summary>
    /// Same channel name that SetupBroadcastChannel joins for authorisation id messages.
    /// </summary>
    public const string AUTH_ID_CHANNEL = "authorisation:id";
    public Guid AuthorisationId { get;set; }
}
