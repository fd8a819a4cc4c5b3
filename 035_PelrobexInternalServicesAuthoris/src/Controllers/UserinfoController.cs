/*
 * Serves the OpenID Connect userinfo endpoint over GET and POST, with the access token validated
 * by the OpenIddict server scheme. The token's subject claim is used to load the user, and the
 * response is a JSON object of claims whose contents depend on the scopes granted in the token.
 */
using Pelrobex.Authorization.DatabaseManagement.Models;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using OpenIddict.Abstractions;
using OpenIddict.Server.AspNetCore;
using static OpenIddict.Abstractions.OpenIddictConstants;

namespace Pelrobex.InternalServices.Authorisation.Controllers;

public class UserinfoController : Controller
{
    private readonly UserManager<ApplicationUser> _userManager;
    public UserinfoController(UserManager<ApplicationUser> userManager)
    {
        _userManager = userManager;
    }

    [Authorize(AuthenticationSchemes = OpenIddictServerAspNetCoreDefaults.AuthenticationScheme)]
    [HttpGet("~/connect/userinfo")]
    [HttpPost("~/connect/userinfo"), Produces("application/json")]
    public async Task<IActionResult> Userinfo()
    {
        // The subject claim holds the user id, so FindByIdAsync loads the account the token was
        // issued for.
        var user = await _userManager.FindByIdAsync(User.GetClaim(Claims.Subject));
        if (user is null)
        {
            // Challenging through the OpenIddict scheme lets the server write a standard
            // invalid_token error carrying this description.
            return Challenge(
                properties: new AuthenticationProperties(new Dictionary<string, string?>
                {
                    [OpenIddictServerAspNetCoreConstants.Properties.Error] =
                        Errors.InvalidToken,
                    [OpenIddictServerAspNetCoreConstants.Properties.ErrorDescription] =
                        "The specified access token is bound to an account that no longer exists."
                }),
                authenticationSchemes: [OpenIddictServerAspNetCoreDefaults.AuthenticationScheme]);
        }

        // The ordinal comparer keeps claim names case-sensitive. The sub claim is always included;
        // the other claims are added only when their scope was granted.
        var claims = new Dictionary<string, object?>(StringComparer.Ordinal)
        {
            [Claims.Subject] = await _userManager.GetUserIdAsync(user)
        };
        
        if (User.HasScope(Scopes.Email))
        {
            claims[Claims.Email] = await _userManager.GetEmailAsync(user);
            claims[Claims.EmailVerified] = await _userManager.IsEmailConfirmedAsync(user);
        }

        if (User.HasScope(Scopes.Phone))
        {
            claims[Claims.PhoneNumber] = await _userManager.GetPhoneNumberAsync(user);
            claims[Claims.PhoneNumberVerified] = await _userManager.IsPhoneNumberConfirmedAsync(user);
        }

        if (User.HasScope(Scopes.Roles))
        {
            // GetRolesAsync returns a list, so the role claim is serialized as a JSON array even
            // when the user has a single role.
            claims[Claims.Role] = await _userManager.GetRolesAsync(user);
        }
        
        return Ok(claims);
    }
}
