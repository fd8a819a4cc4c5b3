/*
 * Page model that lets a user set a new password from an emailed reset code, and asks for the
 * current password as well when it has expired. OnGet decodes the Base64Url code into Input and
 * carries the expired flag. OnPostAsync validates the form and runs the reset with that code. It
 * then marks the email confirmed, saves the user, and sends them either to one-time authenticator
 * setup (when MFA is enforced but not enabled) or to the confirmation page.
 */
#nullable disable



using System;
using System.ComponentModel.DataAnnotations;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.WebUtilities;
using Pelrobex.Authorization.DatabaseManagement.Models;
using Pelrobex.InternalServices.Authorisation.CustomExtensions;

namespace Pelrobex.InternalServices.Authorisation.Areas.Identity.Pages.Account;

public class RotatePasswordModel<TUser, TKey> : RotatePasswordModel
	where TUser : IdentityUser<TKey>, new()
	where TKey : IEquatable<TKey> {
	private readonly UserManager<TUser>						userManager;
	private readonly Pelrobex.Utils.Model.IConfigurationProvider _configurationProvider;

	public RotatePasswordModel(UserManager<TUser> userManager, Pelrobex.Utils.Model.IConfigurationProvider configurationProvider) {
		this.userManager = userManager;
		_configurationProvider = configurationProvider;
	}

	/// <summary>
	/// A reset cannot run without a code, so a missing code gets a 400; the email is stored as
	/// given and only looked up on post.
	/// </summary>
	public override IActionResult OnGet(string code = null, string email = null, bool passwordExpired = false) {
		if (code == null)
			return BadRequest("A code must be supplied for password reset.");
		Input = new InputModel {
			Code            = Encoding.UTF8.GetString(WebEncoders.Base64UrlDecode(code)),
			Email           = email,
			PasswordExpired = passwordExpired,
		};

		PasswordExpired = passwordExpired;
		return Page();
	}

	public override async Task<IActionResult> OnPostAsync() {
		// The flag is restored first so that any page returned below keeps the same expired state
		// as the submitted form.
		PasswordExpired = Input.PasswordExpired;
		if (!ModelState.IsValid)
			return Page();

		var user = await userManager.FindByEmailAsync(Input.Email);
		if (user == null)
			// Don't reveal that the user does not exist
			return RedirectToPage("./ResetPasswordConfirmation");

		// On the expired path the user must prove the old password and pick one that is not too
		// close to it, all before the reset token is used.
		if (Input.PasswordExpired) {
			if (string.IsNullOrEmpty(Input.CurrentPassword)) {
				ModelState.AddModelError(string.Empty, "Current password is required.");
				return Page();
			}

			var currentPasswordIsValid = await userManager.CheckPasswordAsync(user, Input.CurrentPassword);
			if (!currentPasswordIsValid) {
				ModelState.AddModelError(string.Empty, "Current password is incorrect.");
				return Page();
			}

			if (PasswordSimilarity.IsTooSimilar(Input.CurrentPassword, Input.Password)) {
				ModelState.AddModelError(
					string.Empty,
					$"New password must differ from the current password by at least {4} characters.");
				return Page();
			}
		}

		// Checking the new password against the stored hash rejects reuse of the current password
		// on both the expired and plain reset paths.
		var isSamePassword = await userManager.CheckPasswordAsync(user, Input.Password);
		if (isSamePassword) {
			ModelState.AddModelError(string.Empty, "New password cannot be the same as the previous password.");
			return Page();
		}

		// The reset checks Input.Code; a false result keeps the user on the page and stops the
		// flow.
		if (!await this.RunIdentityAction(() => userManager.ResetPasswordAsync(user, Input.Code, Input.Password)))
			return Page();

		// Update EmailConfirmed
		user.EmailConfirmed = true;

		// Only ApplicationUser tracks password changes; other user types just get EmailConfirmed
		// set.
		if (user is ApplicationUser appUser) {
			appUser.MarkPasswordChanged();
			appUser.MustChangePassword = false;
		}

		// One UpdateAsync saves EmailConfirmed and the password-change flags together.
		if (!await this.RunIdentityAction(() => userManager.UpdateAsync(user)))
			return Page();

		// If no MFA, prompt user to setup for one time
		var isMfaActive = await userManager.GetTwoFactorEnabledAsync(user);
		if (!isMfaActive && _configurationProvider.IsMfaEnforced()) {
			var email   = await userManager.GetEmailAsync(user);
			// SetupTwoFactorAuthentication checks this token on both GET and POST, so the user can
			// reach it without signing in.
			var setupToken = await MfaSetupToken.GenerateMfaSetupCodeAsync(userManager, user);

			return RedirectToPage("./SetupTwoFactorAuthentication", new { email, code = setupToken });
		}

		return RedirectToPage("./ResetPasswordConfirmation");
	}
}
