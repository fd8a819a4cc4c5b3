/*
 * Anonymous landing page that password reset, rotation and 2FA setup redirect to; GET only renders
 * it.
 */
#nullable disable



using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc.RazorPages;

namespace Pelrobex.InternalServices.Authorisation.Areas.Identity.Pages.Account;

[AllowAnonymous]
public class ResetPasswordConfirmationModel : PageModel {
	public void OnGet() { }
}
