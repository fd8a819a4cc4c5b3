/*
 * Answers the OpenID Connect endpoints that OpenIddict passes on to the application. Authorize
 * checks the Identity cookie, sends signed-out users to sign in and users due a password change to
 * the rotate page, and otherwise builds a claims identity for the user. Exchange does the same for
 * codes and refresh tokens, or builds one for the client itself under client credentials. Both go
 * through CreateIdentityAsync for user claims and set scopes, resources and destinations on the
 * identity before SignIn hands it to the OpenIddict scheme, which issues the codes or tokens.
 * GetDestinations decides which token each claim goes into.
 */
using System.Collections.Immutable;
using System.Security.Claims;
using System.Text;
using Microsoft.AspNetCore;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.WebUtilities;
using OpenIddict.Abstractions;
using OpenIddict.Server.AspNetCore;
using Pelrobex.Authorization.DatabaseManagement.Models;
using Pelrobex.InternalServices.Authorisation.CustomExtensions;
using Pelrobex.InternalServices.Authorisation.Helpers;
using static OpenIddict.Abstractions.OpenIddictConstants;

namespace Pelrobex.InternalServices.Authorisation.Controllers;

/// <summary>
/// The OpenID Connect endpoints the server hands on to the application: authorize (the signed-in Identity user),
/// token (authorization code, refresh token and client credentials) and logout.
/// </summary>
public class AuthorizationController : Controller
{
    private readonly UserManager<ApplicationUser> _userManager;
    private readonly SignInManager<ApplicationUser> _signInManager;
    private readonly IOpenIddictApplicationManager _applicationManager;
    private readonly IOpenIddictScopeManager _scopeManager;
    private readonly PasswordExpirationService _passwordExpirationService;

    public AuthorizationController(UserManager<ApplicationUser> userManager, SignInManager<ApplicationUser> signInManager,
        IOpenIddictApplicationManager applicationManager, IOpenIddictScopeManager scopeManager, PasswordExpirationService passwordExpirationService)
    {
        _userManager = userManager;
        _signInManager = signInManager;
        _applicationManager = applicationManager;
        _scopeManager = scopeManager;
        _passwordExpirationService = passwordExpirationService;
    }

    /// <summary>
    /// A user who is not signed in is sent to the sign-in page and back here; one whose password must change is sent
    /// to rotate it first.
    /// </summary>
    [HttpGet("~/connect/authorize"), HttpPost("~/connect/authorize"), IgnoreAntiforgeryToken]
    public async Task<IActionResult> Authorize()
    {
        var request = HttpContext.GetOpenIddictServerRequest() ??
            throw new InvalidOperationException("The OpenID Connect request cannot be retrieved.");

        // The sign-in cookie, not the OpenIddict scheme, tells who the user is at this step.
        var result = await HttpContext.AuthenticateAsync(IdentityConstants.ApplicationScheme);
        var user = result.Succeeded ? await _userManager.GetUserAsync(result.Principal) : null;
        if (user is null)
        {
            // The original authorize parameters, from the form body when there is one and from the
            // query string otherwise, are carried into the return address so the same request is
            // replayed after sign-in.
            var parameters = Request.HasFormContentType ? Request.Form.ToList() : Request.Query.ToList();
            return Challenge(new AuthenticationProperties { RedirectUri = Request.PathBase + Request.Path + QueryString.Create(parameters) },
                IdentityConstants.ApplicationScheme);
        }

        // This check runs before any identity is built, so no code is issued until the password
        // has been changed.
        if (_passwordExpirationService.IsPasswordChangeRequired(user))
        {
            // The reset token is turned into UTF-8 bytes and Base64Url text so it can travel in
            // the query string unchanged.
            var code = WebEncoders.Base64UrlEncode(Encoding.UTF8.GetBytes(await _userManager.GeneratePasswordResetTokenAsync(user)));
            return RedirectToPage("/Account/RotatePassword", new { area = "Identity", code, email = user.Email, passwordExpired = true });
        }

        var identity = await CreateIdentityAsync(user);
        // Order matters: resources are looked up from the scopes just set, and destinations are
        // set last so they cover every claim, roles included.
        identity.SetScopes(request.GetScopes());
        identity.SetResources(await _scopeManager.ListResourcesAsync(identity.GetScopes()).ToListAsync());
        identity.SetDestinations(GetDestinations);

        return SignIn(new ClaimsPrincipal(identity), OpenIddictServerAspNetCoreDefaults.AuthenticationScheme);
    }

    [HttpPost("~/connect/token"), IgnoreAntiforgeryToken, Produces("application/json")]
    public async Task<IActionResult> Exchange()
    {
        var request = HttpContext.GetOpenIddictServerRequest() ??
            throw new InvalidOperationException("The OpenID Connect request cannot be retrieved.");

        // No user takes part here; the identity is built from the client's own registration, with
        // its client id as subject.
        if (request.IsClientCredentialsGrantType())
        {
            // A partner (or service) client signs in as itself.
            var application = await _applicationManager.FindByClientIdAsync(request.ClientId) ??
                throw new InvalidOperationException("The application details cannot be found in the database.");

            var identity = new ClaimsIdentity(OpenIddictServerAspNetCoreDefaults.AuthenticationScheme, Claims.Name, Claims.Role);
            identity.SetClaim(Claims.Subject, await _applicationManager.GetClientIdAsync(application));
            identity.SetClaim(Claims.Name, await _applicationManager.GetDisplayNameAsync(application));
            identity.SetScopes(request.GetScopes());
            identity.SetResources(await _scopeManager.ListResourcesAsync(identity.GetScopes()).ToListAsync());
            identity.SetDestinations(GetDestinations);
            return SignIn(new ClaimsPrincipal(identity), OpenIddictServerAspNetCoreDefaults.AuthenticationScheme);
        }

        if (request.IsAuthorizationCodeGrantType() || request.IsRefreshTokenGrantType())
        {
            // The principal restored from the authorization code or refresh token being redeemed.
            var principal = (await HttpContext.AuthenticateAsync(OpenIddictServerAspNetCoreDefaults.AuthenticationScheme)).Principal;
            var user = await _userManager.FindByIdAsync(principal.GetClaim(Claims.Subject));
            // A user deleted, locked or no longer allowed to sign in gets no more tokens.
            if (user is null || !await _signInManager.CanSignInAsync(user) || await _userManager.IsLockedOutAsync(user))
            {
                return Forbid(new AuthenticationProperties(new Dictionary<string, string>
                {
                    [OpenIddictServerAspNetCoreConstants.Properties.Error] = Errors.InvalidGrant,
                    [OpenIddictServerAspNetCoreConstants.Properties.ErrorDescription] = "The user can no longer sign in."
                }), OpenIddictServerAspNetCoreDefaults.AuthenticationScheme);
            }

            // The claims are read again, so a change of roles or permissions reaches the new tokens.
            var identity = await CreateIdentityAsync(user);
            // Scopes and resources come from the grant being redeemed, not from the token request,
            // so a refresh keeps what was first granted.
            identity.SetScopes(principal.GetScopes());
            identity.SetResources(principal.GetResources());
            identity.SetDestinations(GetDestinations);
            return SignIn(new ClaimsPrincipal(identity), OpenIddictServerAspNetCoreDefaults.AuthenticationScheme);
        }

        // Any other grant type reaching this action is refused with an exception.
        throw new InvalidOperationException("The specified grant type is not supported.");
    }

    [HttpGet("~/connect/logout"), HttpPost("~/connect/logout"), IgnoreAntiforgeryToken]
    public async Task<IActionResult> Logout()
    {
        // Ending the Identity cookie first means the next authorize request finds no signed-in
        // user and asks for sign-in again.
        await _signInManager.SignOutAsync();

        // Back to the client's post-logout redirect URI.
        return SignOut(new AuthenticationProperties { RedirectUri = "/" }, OpenIddictServerAspNetCoreDefaults.AuthenticationScheme);
    }

    /// <summary>The user's claims (subject, name, e-mail, permissions, amr) and roles.</summary>
    private async Task<ClaimsIdentity> CreateIdentityAsync(ApplicationUser user)
    {
        // The principal is built by Identity's claims factory for this user.
        var identity = (ClaimsIdentity)(await _signInManager.CreateUserPrincipalAsync(user)).Identity;
        // Replaces any role claims with one per role name; a user in Admin and Reader gets two
        // role claims.
        identity.SetClaims(Claims.Role, (await _userManager.GetRolesAsync(user)).ToImmutableArray());
        return identity;
    }

    /// <summary>
    /// Name, e-mail, role and amr claims go into both the access and identity tokens. The security
    /// stamp goes into neither. Any other claim, such as the subject, goes only into the access
    /// token.
    /// </summary>
    private static IEnumerable<string> GetDestinations(Claim claim)
    {
        switch (claim.Type)
        {
            case Claims.Name:
            case Claims.Email:
            case Claims.Role:
            case "amr":
                yield return Destinations.AccessToken;
                yield return Destinations.IdentityToken;
                yield break;

            // The security stamp stays on the server.
            case "AspNet.Identity.SecurityStamp":
                yield break;

            default:
                yield return Destinations.AccessToken;
                yield break;
        }
    }
}
