/*
 * Serves the signed-in user's two-factor settings over HTTP. Each endpoint except IsMfaEnforced
 * first loads the user from the request's principal and answers 401 when there is none. Enable,
 * Disable and Reset go through WithVerifiedCode, which checks a current authenticator code before
 * making the change and turns the IdentityResult into 200 or a 400 that lists the Identity error
 * descriptions. Enabling needs a code from an app set up with the key that GetSetup returns. All
 * endpoints share one rate-limiting policy.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.RateLimiting;
using Pelrobex.Authorization.Data.Models;
using Pelrobex.Authorization.Data.Models.Responses;
using Pelrobex.Authorization.DatabaseManagement.Models;
using Pelrobex.InternalServices.Authorisation.CustomExtensions;
using Pelrobex.Utils.Model;

namespace Pelrobex.InternalServices.Authorisation.Controllers;

/// <summary>
/// The signed-in user's authenticator app (the proxy's manage/authenticator): set up, enable, disable or reset
/// two-factor sign-in, and the recovery codes. Codes are checked against the user's authenticator key.
/// </summary>
[Route("api/authenticator")]
[ApiController]
[Authorize]
[EnableRateLimiting(RateLimitingPolicies.AUTHENTICATOR)]
public class AuthenticatorController : Controller
{
    /// <summary>
    /// Size of each recovery code set; RecoveryCodesCount reports how many codes of the current set
    /// are still unused.
    /// </summary>
    private const int RECOVERY_CODE_COUNT = 10;

    private readonly UserManager<ApplicationUser> _userManager;
    private readonly IConfigurationProvider _configurationProvider;

    public AuthenticatorController(UserManager<ApplicationUser> userManager, IConfigurationProvider configurationProvider)
    {
        _userManager = userManager;
        _configurationProvider = configurationProvider;
    }

    [HttpGet("isenabled")]
    public async Task<ActionResult<bool>> IsEnabled()
    {
        var user = await _userManager.GetUserAsync(User);
        if (user is null)
            return Unauthorized();
        return await _userManager.GetTwoFactorEnabledAsync(user);
    }

    /// <summary>The shared key and otpauth URI; a key is created when the user has none.</summary>
    [HttpGet]
    public async Task<ActionResult<EnableAuthenticatorModel>> GetSetup()
    {
        var user = await _userManager.GetUserAsync(User);
        if (user is null)
            return Unauthorized();

        var key = await _userManager.GetAuthenticatorKeyAsync(user);
        if (string.IsNullOrEmpty(key))
        {
            // ResetAuthenticatorKeyAsync stores a new key but returns only an IdentityResult, so
            // the key is read again on the next line.
            await _userManager.ResetAuthenticatorKeyAsync(user);
            key = await _userManager.GetAuthenticatorKeyAsync(user);
        }
        // Formatting and the null e-mail case are handled by CreateSetupModel.
        return AuthenticatorHelper.CreateSetupModel(key, await _userManager.GetEmailAsync(user));
    }

    [HttpPost("enable")]
    public async Task<IActionResult> Enable([FromBody] string code)
    {
        return await WithVerifiedCode(code, user => _userManager.SetTwoFactorEnabledAsync(user, true));
    }

    [HttpPost("disable")]
    public async Task<IActionResult> Disable([FromBody] string code)
    {
        return await WithVerifiedCode(code, user => _userManager.SetTwoFactorEnabledAsync(user, false));
    }

    /// <summary>A new key: the app must be set up again, and two-factor sign-in is off until it is.</summary>
    [HttpPost("reset")]
    public async Task<IActionResult> Reset([FromBody] string code)
    {
        return await WithVerifiedCode(code, async user =>
        {
            // Two-factor sign-in is turned off before the key is replaced. If that fails, the old
            // key is kept and the failure is returned, so the user never has two-factor sign-in on
            // with a key their app does not know.
            var result = await _userManager.SetTwoFactorEnabledAsync(user, false);
            return result.Succeeded ? await _userManager.ResetAuthenticatorKeyAsync(user) : result;
        });
    }

    /// <summary>A new set of recovery codes, replacing any earlier set; only with two-factor sign-in on.</summary>
    [HttpGet("recoverycodes")]
    public async Task<ActionResult<string[]>> RecoveryCodes()
    {
        var user = await _userManager.GetUserAsync(User);
        if (user is null)
            return Unauthorized();
        // New codes are refused while two-factor sign-in is off, leaving any earlier set
        // untouched.
        if (!await _userManager.GetTwoFactorEnabledAsync(user))
            return BadRequest(new BadRequestResponse(new List<string> { "Two-factor authentication is not enabled." }));

        return (await _userManager.GenerateNewTwoFactorRecoveryCodesAsync(user, RECOVERY_CODE_COUNT)).ToArray();
    }

    [HttpGet("recoverycodescount")]
    public async Task<ActionResult<int>> RecoveryCodesCount()
    {
        var user = await _userManager.GetUserAsync(User);
        if (user is null)
            return Unauthorized();
        return await _userManager.CountRecoveryCodesAsync(user);
    }

    [HttpGet("ismfaenforced")]
    public ActionResult<bool> IsMfaEnforced()
    {
        // Comes from configuration alone and loads no user, though the class-level Authorize still
        // requires a signed-in caller.
        return _configurationProvider.IsMfaEnforced();
    }

    private async Task<IActionResult> WithVerifiedCode(string code, Func<ApplicationUser, Task<IdentityResult>> action)
    {
        var user = await _userManager.GetUserAsync(User);
        if (user is null)
            return Unauthorized();

        // Spaces and hyphens, as an app may show them, are ignored.
        var verificationCode = (code ?? string.Empty).Replace(" ", string.Empty).Replace("-", string.Empty);
        // A null code becomes an empty string so the check runs rather than throwing. For example,
        // "123 456" and "123-456" are both checked as "123456".
        if (!await _userManager.VerifyTwoFactorTokenAsync(user, _userManager.Options.Tokens.AuthenticatorTokenProvider, verificationCode))
            return BadRequest(new BadRequestResponse(new List<string> { "Verification code is invalid." }));

        var result = await action(user);
        // A failed change keeps the verified code's effect unused and answers with each Identity
        // error description.
        return result.Succeeded ? Ok() : BadRequest(new BadRequestResponse(result.Errors.Select(e => e.Description).ToList()));
    }
}
