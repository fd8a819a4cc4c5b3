using System.Collections.Generic;
using Pelrobex.InternalServices.OAuthBff.Model;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup.Authorisation;

/// <summary>
/// Provides functionality for handling OAuth registration requests and completing the registration process,
/// including PKCE (RFC 7636) management.
/// </summary>
public interface IOAuthRegistrationHandler
{
    /// <summary>
    /// Holds the most recent authorisation state - exposed so consumers can correlate server-side
    /// <c>UserAuthorisationResult.StateToken</c> with the state they originally raised
    /// </summary>
    OAuthAuthorisationState OAuthAuthorisationState { get; }
    /// <summary>
    /// Async. Opening the authorisation window after awaiting it can fall outside the click
    /// gesture, and browsers may block it. PrepareRegistration avoids that by making no call.
    /// </summary>
    Task<OAuthRegistrationResponse> Register(object request, string registrationSubPathUri);

    /// <summary>
    /// Issues the PKCE challenge and builds the authorisation state for the supplied request end-point
    /// without making any HTTP call, so the consumer can open
    /// <see cref="OAuthAuthorisationState.AuthorisationUri"/> synchronously inside the button's click event
    /// </summary>
    void PrepareRegistration(object request, string registrationSubPathUri);

    /// <summary>
    /// Call this from Result.razor (privileged trusted page) after an OAuth provider callback
    /// to complete a custom ("other") registration
    /// </summary>
    Task<OAuthRegistrationResponse> CompleteRegistrationWithParams(List<string> scopes, Dictionary<string, string> additionalParameters);
}
