using System.Text;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.WebUtilities;
using Pelrobex.Authorization.Data.Models.SupportTypes;
using Pelrobex.Authorization.Data.Models.ViewModels;
using Pelrobex.Authorization.DatabaseManagement.Models;
using Pelrobex.InternalServices.Authorisation.Messenger;

namespace Pelrobex.InternalServices.Authorisation.CustomAuthServices;

/// <summary>
/// Adds users with their roles. A user name that is already taken is left as it is, so adding the same users again
/// (the start-up migration runs on every start) changes nothing.
/// </summary>
public class UserRoleService
{
    private readonly UserManager<ApplicationUser> _userManager;
    private readonly IEmailSender _emailSender;
    private readonly IEmailTemplateBuilder _emailTemplateBuilder;

    public UserRoleService(UserManager<ApplicationUser> userManager, IEmailSender emailSender, IEmailTemplateBuilder emailTemplateBuilder)
    {
        _userManager = userManager;
        _emailSender = emailSender;
        _emailTemplateBuilder = emailTemplateBuilder;
    }

    /// <summary>
    /// Adds a user without a password. With SendEmail, the user is e-mailed a link to set one: linkFormat holds {0} for
    /// the user id and {1} for the Base64Url-encoded reset code. Returns null when the user was not added.
    /// </summary>
    public async Task<ApplicationUser> AddUserByAdminAsync(AdminCreateUserViewModel model, string linkFormat, bool emailConfirmed)
    {
        if (await _userManager.FindByNameAsync(model.UserName) != null)
            return null;

        var user = new ApplicationUser
        {
            UserName = model.UserName,
            Email = model.Email,
            PhoneNumber = model.PhoneNumber,
            EmailConfirmed = emailConfirmed
        };
        if (!(await _userManager.CreateAsync(user)).Succeeded || !(await AddToRolesAsync(user, model.RoleNames)).Succeeded)
            return null;

        if (model.SendEmail)
        {
            var code = await _userManager.GeneratePasswordResetTokenAsync(user);
            var link = FormatLink(linkFormat, user.Id, code);
            await _emailSender.SendEmailAsync(user.Email, "Set your password", _emailTemplateBuilder.BuildEmailConfirmationEmail(user.UserName, link));
        }
        return user;
    }

    /// <summary>
    /// Adds a user with a password. With SendEmail and a link format ({0} user id, {1} code), the user is e-mailed a link
    /// to confirm the address. A user name already taken counts as added, with the existing user's id.
    /// </summary>
    public async Task<AddUserResult> AddUserAsync(RegisterViewModel model, string confirmLinkFormat, bool emailConfirmed)
    {
        var existing = await _userManager.FindByNameAsync(model.UserName);
        if (existing != null)
            return new AddUserResult { Result = true, UserId = existing.Id };

        if (model.Password != model.ConfirmPassword)
            return new AddUserResult { Error = "The password and confirmation password do not match." };

        var user = new ApplicationUser
        {
            UserName = model.UserName,
            Email = model.Email,
            PhoneNumber = model.PhoneNumber,
            EmailConfirmed = emailConfirmed,
            LastPasswordChangedDate = DateTime.UtcNow
        };
        var result = await _userManager.CreateAsync(user, model.Password);
        if (result.Succeeded)
            result = await AddToRolesAsync(user, model.RoleNames);
        if (!result.Succeeded)
            return new AddUserResult { Error = string.Join("; ", result.Errors.Select(e => e.Description)) };

        if (model.SendEmail && !string.IsNullOrEmpty(confirmLinkFormat))
        {
            var code = await _userManager.GenerateEmailConfirmationTokenAsync(user);
            var link = FormatLink(confirmLinkFormat, user.Id, code);
            await _emailSender.SendEmailAsync(user.Email, "Confirm your email", _emailTemplateBuilder.BuildEmailConfirmationEmail(user.UserName, link));
        }
        return new AddUserResult { Result = true, UserId = user.Id };
    }

    private async Task<IdentityResult> AddToRolesAsync(ApplicationUser user, List<string> roleNames)
    {
        return roleNames == null || roleNames.Count == 0 ? IdentityResult.Success : await _userManager.AddToRolesAsync(user, roleNames);
    }

    private static string FormatLink(string linkFormat, string userId, string code)
    {
        // Identity tokens can hold '+', '/' and '='; the Identity pages Base64Url-decode the code they are given.
        var encodedCode = WebEncoders.Base64UrlEncode(Encoding.UTF8.GetBytes(code));
        return string.Format(linkFormat, Uri.EscapeDataString(userId), Uri.EscapeDataString(encodedCode));
    }
}
