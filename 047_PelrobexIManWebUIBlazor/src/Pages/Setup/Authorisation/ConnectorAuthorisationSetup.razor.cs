/*
 * Reads base64-encoded JSON from the "config" and "connector" values given by GetParameterValue,
 * along with an "authType" value, when the page initialises, and builds a
 * ConnectorAuthorisationSetupModel from them. On the authorise click it sends a registration
 * request built from the model's selected scopes and additional parameters. On success it posts
 * the returned Id on the "authorisation:id" broadcast channel, then does a full-page navigation to
 * the returned redirect URI. Every failure path sets ErrorMessage, and the click path also marks
 * the button as failed and ends its progress.
 */
using System;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Blazor.BroadcastChannel;
using Microsoft.JSInterop;
using Pelrobex.Connectors;
using Pelrobex.InternalServices.OAuthBff.Model;
using Pelrobex.IManWebUI.Blazor.Components;
using Pelrobex.IManWebUI.Blazor.Shared;
using Pelrobex.Utils.DTO;
using Syncfusion.Blazor.Inputs;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup.Authorisation;

[Layout(typeof(EmptyLayout))]
[Route("/Setup/Authorisation/ConnectorAuthorisationSetup")]
public partial class ConnectorAuthorisationSetup : ComponentBase
{
    [Inject]
    protected NavigationManager NavigationManager { get; set; }

    [Inject]
    protected IJSRuntime JSRuntime { get; set; }

    [Inject]
    protected IOAuthRegistrationHandler OAuthRegistrationHandler { get; set; }

    [Inject]
    protected IBroadcastChannelService BroadcastChannelService { get; set; }

    /// <summary>
    /// Set true when a registration starts and reset on each failure path; on success it stays true
    /// because the page navigates away.
    /// </summary>
    private bool _isAuthorising = false;
    private TestButton _authoriseButton;
    private TestButtonState _buttonState;

    private SystemConnectorDTO _systemConnector;
    private string _authType;

    internal ConnectorAuthorisationSetupModel Model { get; set; }

    internal bool IsLoading { get; set; }

    internal string ErrorMessage { get; set; }

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();

        try
        {
            // Lets JSON keys bind to properties regardless of letter case.
            var options = new JsonSerializerOptions
            {
                PropertyNameCaseInsensitive = true
            };

            var configBase64 = GetParameterValue("config");
            _authType = GetParameterValue("authType");

            // Decoding runs base64, then UTF-8 text, then JSON; malformed base64 or JSON throws
            // and lands in the catch with a generic message.
            if (!string.IsNullOrEmpty(configBase64))
            {
                var jsonBytes = Convert.FromBase64String(configBase64);
                var jsonString = Encoding.UTF8.GetString(jsonBytes);

                var authoriseData = JsonSerializer.Deserialize<ConnectorAuthorise>(jsonString, options);

                var connectorBase64 = GetParameterValue("connector");
                // The connector is optional here; without it the model is still built, but
                // OnAuthoriseClick will refuse to proceed.
                if (!string.IsNullOrEmpty(connectorBase64))
                {
                    var connectorBytes = Convert.FromBase64String(connectorBase64);
                    var connectorJsonString = Encoding.UTF8.GetString(connectorBytes);
                    _systemConnector = JsonSerializer.Deserialize<SystemConnectorDTO>(connectorJsonString, options);
                }

                // Deserialize yields null when the JSON text is the literal null.
                if (authoriseData != null)
                {
                    Model = new ConnectorAuthorisationSetupModel(authoriseData, _systemConnector);
                }
                else
                {
                    ErrorMessage = "Invalid configuration data.";
                    Model = null;
                }
            }
            else
            {
                ErrorMessage = "No configuration provided.";
                Model = null;
            }
        }
        catch (Exception ex)
        {
            Console.WriteLine($"Error loading authorisation setup: {ex.Message}");
            ErrorMessage = "Error loading configuration. Please close this window and try again.";
            Model = null;
        }
        finally
        {
            // Runs on every branch, including exceptions, so the loading state always clears.
            IsLoading = false;
        }
    }

    private async Task OnAuthoriseClick()
    {
        // All three values come from OnInitializedAsync; any one missing stops the request before
        // the handler is called.
        if (Model == null || _systemConnector == null || string.IsNullOrEmpty(_authType))
        {
            ErrorMessage = "Missing required configuration.";
            _buttonState = TestButtonState.Failure;
            await _authoriseButton.EndProgress();
            StateHasChanged();
            return;
        }

        _isAuthorising = true;
        _buttonState = TestButtonState.InProgress;
        // Renders the in-progress state before the awaited registration call begins.
        StateHasChanged();

        try
        {
            var scopes = Model.GetSelectedScopes();

            var additionalParameters = Model.GetAdditionalParameters();

            var request = new SystemConnectorRegistrationRequest
            {
                AuthType = _authType,
                Entity = _systemConnector,
                Scopes = scopes,
                AdditionalParameters = additionalParameters
            };

            var result = await OAuthRegistrationHandler.Register(request, "RegisterConnectorAuthentication");

            // A null result and an empty redirect URI are both treated as failure.
            if (!string.IsNullOrEmpty(result?.RedirectUri))
            {
                // The message is posted and the channel disposed before NavigateTo, since the
                // forced load below replaces the current page.
                await using (var channel = await BroadcastChannelService.CreateOrJoinAsync("authorisation:id"))
                {
                    await channel.PostMessageAsync(new AuthorisationIdMessage { AuthorisationId = result.Id });
                }

                // forceLoad true makes the browser perform a full load of the URI rather than an
                // in-app route change.
                NavigationManager.NavigateTo(result.RedirectUri, true);
            }
            else
            {
                _isAuthorising = false;
                _buttonState = TestButtonState.Failure;
                ErrorMessage = "Failed to get authorization URL.";
                await _authoriseButton.EndProgress();
                StateHasChanged();
            }
        }
        catch (Exception ex)
        {
            _isAuthorising = false;
            _buttonState = TestButtonState.Failure;
            Console.WriteLine($"Error during authorisation: {ex.Message}");
            // The raw exception message is shown to the user, unlike the generic text used during
            // initialisation.
            ErrorMessage = $"Error: {ex.Message}";
            await _authoriseButton.EndProgress();
            StateHasChanged();
        }
    }
}
