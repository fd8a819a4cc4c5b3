/*
 * Anonymous page that walks a user through pairing an authenticator app, reached by redirect with
 * an email and a setup code from MfaSetupToken. Each request checks that code again for the user
 * before it shows the key or changes anything. Failures go through RejectRequest, which logs the
 * reason and sends the user to the same confirmation page used when the email matches no user. GET
 * shows the shared key and URI. POST checks a code from the app, turns on two-factor and shows ten
 * new recovery codes on the same page.
 */
#nullable disable

using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.RazorPages;
using Microsoft.Extensions.Logging;
using Pelrobex.Authorization.Data.Models;
using Pelrobex.Authorization.DatabaseManagement.Models;
using Pelrobex.InternalServices.Authorisation.CustomExtensions;
using IConfigurationProvider = Pelrobex.Utils.Model.IConfigurationProvider;

namespace Pelrobex.InternalServices.Authorisation.Areas.Identity.Pages.Account;

[AllowAnonymous]
public class SetupTwoFactorAuthenticationModel : PageModel {
	private readonly UserManager<ApplicationUser>			_userManager;
	private readonly ILogger<SetupTwoFactorAuthenticationModel>	_logger;
	private readonly IConfigurationProvider                     _configurationProvider;

	public SetupTwoFactorAuthenticationModel(
		UserManager<ApplicationUser> userManager,
		ILogger<SetupTwoFactorAuthenticationModel> logger,
		IConfigurationProvider configurationProvider) {
		_userManager = userManager;
		_logger      = logger;
        _configurationProvider = configurationProvider;
	}


	/// <summary>
	/// These are not bound from the form, so LoadAuthenticatorKeyAsync must fill them again before
	/// every Page() result.
	/// </summary>
	public string SharedKey        { get; set; }
	public string AuthenticatorUri { get; set; }


	public string[] RecoveryCodes { get; set; }

	[TempData]
	public string ErrorMessage { get; set; }

	[BindProperty]
	public InputModel Input { get; set; }

	/// <summary>
	/// Set only after 2FA is enabled, so the page can show RecoveryCodes in place of the setup
	/// form.
	/// </summary>
	public bool SetupComplete { get; set; }

	public async Task<IActionResult> OnGetAsync(string email, string code) {
		if (string.IsNullOrEmpty(email) || string.IsNullOrEmpty(code))
			return RejectRequest("Missing email or setup code on 2FA setup entry.");

		var user = await _userManager.FindByEmailAsync(email);
		if (user == null)
			return RedirectToPage("./ResetPasswordConfirmation");

		if (!await MfaSetupToken.VerifyMfaSetupCodeAsync(_userManager, user, code))
			return RejectRequest($"Invalid 2FA setup code presented for {email}.");

		// Users who already have 2FA, or requests made while MFA is not enforced, skip setup and
		// never see a key.
		var alreadyEnabled = await _userManager.GetTwoFactorEnabledAsync(user);
		if (alreadyEnabled)
			return RedirectToPage("./ResetPasswordConfirmation");
		if (!_configurationProvider.IsMfaEnforced())
			return RedirectToPage("./ResetPasswordConfirmation");

		// SetupCode goes into the form so the POST can check it again.
		Input = new InputModel { Email = email, SetupCode = code };
		await LoadAuthenticatorKeyAsync(user);
		return Page();
	}

	public async Task<IActionResult> OnPostAsync() {
		if (!ModelState.IsValid) {
			// Even an invalid form redisplays the key only when the posted email and setup code
			// still verify; Input may be null here, hence the null-conditional reads.
			var invalidUser = await _userManager.FindByEmailAsync(Input?.Email);
			if (invalidUser != null && !string.IsNullOrEmpty(Input?.SetupCode) &&
			    await MfaSetupToken.VerifyMfaSetupCodeAsync(_userManager, invalidUser, Input.SetupCode)) {
				await LoadAuthenticatorKeyAsync(invalidUser);
				return Page();
			}
			return RejectRequest("Invalid model state and/or setup code on 2FA setup submission.");
		}

		var user = await _userManager.FindByEmailAsync(Input.Email);
		if (user == null)
			return RedirectToPage("./ResetPasswordConfirmation");

		if (!await MfaSetupToken.VerifyMfaSetupCodeAsync(_userManager, user, Input.SetupCode))
			return RejectRequest($"Invalid 2FA setup code presented on submission for {Input.Email}.");

		// Strip spaces and hyphen
		var verificationCode = Input.Code.Replace(" ", string.Empty).Replace("-", string.Empty);

		// A code typed as "123 456" reaches the authenticator token provider as "123456".
		var is2FaTokenValid = await _userManager.VerifyTwoFactorTokenAsync(
			user,
			_userManager.Options.Tokens.AuthenticatorTokenProvider,
			verificationCode);

		if (!is2FaTokenValid) {
			ModelState.AddModelError(string.Empty, "Verification code is invalid.");
			await LoadAuthenticatorKeyAsync(user);
			return Page();
		}

		// Two-factor is switched on only after the app has shown it holds the key.
		await _userManager.SetTwoFactorEnabledAsync(user, true);
		_logger.LogInformation(
			"User {Email} has enabled 2FA with an authenticator app.",
			Input.Email);

		// Generating codes replaces any earlier set; these ten are shown through RecoveryCodes on
		// this response only.
		var recoveryCodes = await _userManager.GenerateNewTwoFactorRecoveryCodesAsync(user, 10);
		RecoveryCodes     = recoveryCodes.ToArray();
		SetupComplete     = true;

		await LoadAuthenticatorKeyAsync(user);
		return Page();
	}

	private IActionResult RejectRequest(string logMessage) {
		_logger.LogWarning("2FA setup rejected: {Reason}", logMessage);
		return RedirectToPage("./ResetPasswordConfirmation");
	}

	/// <summary>
	/// A key is created only when none is stored, so reloading the page keeps the key the user may
	/// already have scanned.
	/// </summary>
	private async Task LoadAuthenticatorKeyAsync(ApplicationUser user) {
		var unformattedKey = await _userManager.GetAuthenticatorKeyAsync(user);
		if (string.IsNullOrEmpty(unformattedKey)) {
			await _userManager.ResetAuthenticatorKeyAsync(user);
			unformattedKey = await _userManager.GetAuthenticatorKeyAsync(user);
		}

		var email  = await _userManager.GetEmailAsync(user);
		var model  = AuthenticatorHelper.CreateSetupModel(unformattedKey, email);
		SharedKey        = model.SharedKey;
		AuthenticatorUri = model.AuthenticatorUri;
	}

	/// <summary>
	/// All three fields are required; a missing one sends OnPostAsync down the invalid-form path.
	/// </summary>
	public class InputModel {
		[Required]
		public string Email { get; set; }

		[Required]
		[Display(Name = "Verification Code")]
		public string Code { get; set; }

		[Required]
		public string SetupCode { get; set; }
	}
}
