#nullable disable

using System.ComponentModel.DataAnnotations;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.RazorPages;

namespace Pelrobex.InternalServices.Authorisation.Areas.Identity.Pages.Account;

/// <summary>
/// The page's bound input and handlers; RotatePasswordModel&lt;TUser, TKey&gt; does the work for the application's user
/// type. Anonymous: the reset code stands in for a sign-in.
/// </summary>
[AllowAnonymous]
public abstract class RotatePasswordModel : PageModel {
	[BindProperty]
	public InputModel Input { get; set; }

	/// <summary>Whether the page also asks for the current password (the password expired, rather than was forgotten).</summary>
	public bool PasswordExpired { get; set; }

	public abstract IActionResult OnGet(string code = null, string email = null, bool passwordExpired = false);

	public abstract Task<IActionResult> OnPostAsync();

	public class InputModel {
		[Required]
		[EmailAddress]
		public string Email { get; set; }

		[DataType(DataType.Password)]
		[Display(Name = "Current password")]
		public string CurrentPassword { get; set; }

		[Required]
		[DataType(DataType.Password)]
		[Display(Name = "New password")]
		public string Password { get; set; }

		[DataType(DataType.Password)]
		[Display(Name = "Confirm new password")]
		[Compare("Password", ErrorMessage = "The new password and confirmation password do not match.")]
		public string ConfirmPassword { get; set; }

		[Required]
		public string Code { get; set; }

		public bool PasswordExpired { get; set; }
	}
}
