using Blazor.BroadcastChannel;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;
using Pelrobex.IManWebUI.Blazor.Shared;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup.Authorisation;

/// <summary>
/// Final step of the authorisation flow: reads the result from the query string
/// and broadcasts it to the waiting window via BroadcastChannel.
/// </summary>
[Layout(typeof(EmptyLayout))]
[Route("/Setup/Authorisation/AuthorisationResult")]
public partial class AuthorisationResult : ComponentBase
{
    private NavigationManager               _navigationManager;
    private IBroadcastChannelService        _broadcastChannelService;

    [Inject]  protected NavigationManager NavigationManager        { get => _navigationManager;        set => _navigationManager        = value; }
    [Inject]  protected IBroadcastChannelService BroadcastChannelService  { get => _broadcastChannelService;  set => _broadcastChannelService  = value; }

    /// <summary>
    /// Raw <c>"success"</c> or <c>"error"</c> string taken from the <c>?result=</c> query parameter.
    /// </summary>
    public string Result => NavigationManager.UriHelper.GetQueryStringArguments()[AuthorisationQueryParameters.ResultQueryStringKey];

    /// <summary>
    /// URL-decoded, Base64-decoded error message carried in the <c>?errorMessage=</c> query parameter.
    /// </summary>
    public string ErrorMessage => NetworkUtils.Base64Decode(NetworkUtils.UrlDecode(NavigationManager.UriHelper.GetQueryStringArguments()[AuthorisationQueryParameters.ErrorMessageQueryStringKey]));

    /// <summary>
    /// URL-decoded, Base64-decoded human-readable authorisation description.
    /// </summary>
    public string AuthorisationText => NetworkUtils.Base64Decode(NetworkUtils.UrlDecode(NavigationManager.UriHelper.GetQueryStringArguments()[AuthorisationQueryParameters.AuthorizationTextQueryStringKey]));

    /// <summary>
    /// <see langword="true"/> when the result reports a successful authorisation.
    /// </summary>
    public bool Success => Result == AuthorisationQueryParameters.SuccessValue;

    /// <summary>
    /// This runs on every parameter update, so the result may be broadcast more than once.
    /// </summary>
    public override async Task SetParametersAsync(ParameterView parameters)
    {
        // Parameters are applied first so the component is initialised before the result is
        // broadcast.
        await base.SetParametersAsync(parameters);

        // The channel name must match the one the waiting window joined, or the message reaches no
        // listener.
        var channel = await BroadcastChannelService.CreateOrJoinAsync("authorisation:result");

        try
        {
            // Success compares Result to AuthorisationQueryParameters.SuccessValue, so any other
            // value, including a differently cased one, is posted as a failure.
            await channel.PostMessageAsync(new OAuthSuccessMessage { Success = Success });
        }
        finally
        {
            // The channel is disposed even when posting throws, so each parameter set joins and
            // releases its own channel.
            if (channel is not null)
                await channel.DisposeAsync();
        }
    }

}
