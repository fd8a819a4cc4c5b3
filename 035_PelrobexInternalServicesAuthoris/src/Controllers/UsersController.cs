/*
 * Serves the user-maintenance API under api/users, each action guarded by a read, change or remove
 * permission. Users are found through UserManager by name or id, changed through UserManager, or
 * through UserRoleService when added. Every reply that returns a user reads it back through
 * UserManagementService by user name. Failures come back as NotFound or BadRequest bodies holding
 * the error texts. LinkFormat builds the account-page link formats that UserRoleService receives.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Pelrobex.AuthPermissions.AspNetCore;
using Pelrobex.Authorization.Data.Models.Responses;
using Pelrobex.Authorization.Data.Models.ViewModels;
using Pelrobex.Authorization.DatabaseManagement.Models;
using Pelrobex.InternalServices.Authorisation.AuthPermisssion;
using Pelrobex.InternalServices.Authorisation.CustomAuthServices;

namespace Pelrobex.InternalServices.Authorisation.Controllers;

/// <summary>
/// User maintenance (the proxy's manage/users): list, read, add, edit, delete, lock and unlock users.
/// </summary>
[Route("api/users")]
[ApiController]
[Authorize]
public class UsersController : Controller
{
    /// <summary>Markers put into a generated link and then swapped for the format slots of the user id and code.</summary>
    private const string USER_ID_MARKER = "placeholderuserid";
    /// <summary>
    /// Both markers must be text that never otherwise appears in a generated link, since every
    /// occurrence is replaced.
    /// </summary>
    private const string CODE_MARKER = "placeholdercode";

    private readonly UserManager<ApplicationUser> _userManager;
    private readonly UserManagementService _userManagementService;
    private readonly UserRoleService _userRoleService;

    public UsersController(UserManager<ApplicationUser> userManager, UserManagementService userManagementService, UserRoleService userRoleService)
    {
        _userManager = userManager;
        _userManagementService = userManagementService;
        _userRoleService = userRoleService;
    }

    [HttpGet]
    [HasPermission(AuthPPermissions.UserRead)]
    public async Task<ActionResult<List<UserDetailsViewModel>>> GetUsers()
    {
        var users = new List<UserDetailsViewModel>();
        // Names are read into a list before the loop, ordered by user name, so the query is
        // finished before the per-user awaits; each user then costs one more lookup.
        foreach (var userName in _userManager.Users.OrderBy(u => u.UserName).Select(u => u.UserName).ToList())
        {
            users.Add(await _userManagementService.GetUserByNameAsync(userName));
        }
        return users;
    }

    [HttpGet("name/{userName}")]
    [HasPermission(AuthPPermissions.UserRead)]
    public async Task<ActionResult<UserDetailsViewModel>> GetUserByName(string userName)
    {
        var user = await _userManager.FindByNameAsync(userName);
        if (user is null)
            return NotFound(new NotFoundResponse($"User '{userName}' not found."));
        return await _userManagementService.GetUserByNameAsync(user.UserName);
    }

    [HttpGet("id/{userId}")]
    [HasPermission(AuthPPermissions.UserRead)]
    public async Task<ActionResult<UserDetailsViewModel>> GetUserById(string userId)
    {
        // Resolved to a name first because the view model is read by user name.
        var user = await _userManager.FindByIdAsync(userId);
        if (user is null)
            return NotFound(new NotFoundResponse($"User '{userId}' not found."));
        return await _userManagementService.GetUserByNameAsync(user.UserName);
    }

    /// <summary>
    /// Adds a user. Without a password the user is e-mailed a link to set one (the address the administrator gave
    /// counts as confirmed); with one, and SendEmail, a link to confirm the e-mail address.
    /// </summary>
    [HttpPost]
    [HasPermission(AuthPPermissions.UserChange)]
    public async Task<ActionResult<UserDetailsViewModel>> AddUser(RegisterViewModel model)
    {
        // Blank names and taken names are refused before anything is written.
        if (string.IsNullOrWhiteSpace(model.UserName))
            return BadRequest(new BadRequestResponse(new List<string> { "A user name is required." }));
        if (await _userManager.FindByNameAsync(model.UserName) != null)
            return BadRequest(new BadRequestResponse(new List<string> { $"User name '{model.UserName}' is already taken." }));

        // No password means an administrator-created user, added through AddUserByAdminAsync.
        if (string.IsNullOrEmpty(model.Password))
        {
            // SendEmail is set only when an e-mail address was given, so a user without one gets
            // no link.
            var adminCreated = new AdminCreateUserViewModel
            {
                UserName = model.UserName,
                Email = model.Email,
                PhoneNumber = model.PhoneNumber,
                RoleNames = model.RoleNames,
                SendEmail = !string.IsNullOrEmpty(model.Email)
            };
            // A null result is the only failure signal here, so the reply carries a fixed message
            // rather than the reason.
            if (await _userRoleService.AddUserByAdminAsync(adminCreated, LinkFormat("/Account/ResetPassword"), true) is null)
                return BadRequest(new BadRequestResponse(new List<string> { "The user has not been added." }));
        }
        else
        {
            var result = await _userRoleService.AddUserAsync(model, LinkFormat("/Account/ConfirmEmail"), !model.SendEmail);
            if (!result.Result)
                return BadRequest(new BadRequestResponse(new List<string> { result.Error }));
        }

        // The reply is the stored user read back, not the posted model.
        return await _userManagementService.GetUserByNameAsync(model.UserName);
    }

    /// <summary>Changes the user's name, e-mail, phone number, forced password change and roles.</summary>
    [HttpPost("{userId}")]
    [HasPermission(AuthPPermissions.UserChange)]
    public async Task<ActionResult<UserDetailsViewModel>> UpdateUser(string userId, UserDetailsViewModel model)
    {
        var user = await _userManager.FindByIdAsync(userId);
        if (user is null)
            return NotFound(new NotFoundResponse($"User '{userId}' not found."));

        // A blank name keeps the current one, while e-mail and phone number are always
        // overwritten, so leaving them empty clears them.
        if (!string.IsNullOrWhiteSpace(model.UserName))
            user.UserName = model.UserName;
        user.Email = model.Email;
        user.PhoneNumber = model.PhoneNumber;
        user.MustChangePassword = model.MustChangePassword;
        var result = await _userManager.UpdateAsync(user);

        // Null RoleNames leaves roles alone; an empty list removes all of them. With current roles
        // A and B and requested B and C, A is removed and C added.
        if (result.Succeeded && model.RoleNames != null)
        {
            var currentRoles = await _userManager.GetRolesAsync(user);
            // Names are compared exactly and case-sensitively by Except.
            result = await _userManager.RemoveFromRolesAsync(user, currentRoles.Except(model.RoleNames));
            if (result.Succeeded)
                result = await _userManager.AddToRolesAsync(user, model.RoleNames.Except(currentRoles));
        }

        // The first failing step stops the rest, and its errors are returned.
        if (!result.Succeeded)
            return BadRequest(new BadRequestResponse(result.Errors.Select(e => e.Description).ToList()));
        return await _userManagementService.GetUserByNameAsync(user.UserName);
    }

    [HttpDelete("{userName}")]
    [HasPermission(AuthPPermissions.UserRemove)]
    public async Task<IActionResult> DeleteUser(string userName)
    {
        var user = await _userManager.FindByNameAsync(userName);
        if (user is null)
            return NotFound(new NotFoundResponse($"User '{userName}' not found."));

        // Deletion goes through UserManager; its error descriptions are returned on failure.
        var result = await _userManager.DeleteAsync(user);
        return result.Succeeded ? Ok() : BadRequest(new BadRequestResponse(result.Errors.Select(e => e.Description).ToList()));
    }

    /// <summary>Locks the user out until unlocked.</summary>
    [HttpPost("lock/{userId}")]
    [HasPermission(AuthPPermissions.UserChange)]
    public async Task<IActionResult> LockUser(string userId)
    {
        var user = await _userManager.FindByIdAsync(userId);
        if (user is null)
            return NotFound(new NotFoundResponse($"User '{userId}' not found."));

        // Lockout has to be enabled for the end date to take effect; DateTimeOffset.MaxValue keeps
        // the user locked until UnlockUser clears it.
        var result = await _userManager.SetLockoutEnabledAsync(user, true);
        if (result.Succeeded)
            result = await _userManager.SetLockoutEndDateAsync(user, DateTimeOffset.MaxValue);
        return result.Succeeded ? Ok() : BadRequest(new BadRequestResponse(result.Errors.Select(e => e.Description).ToList()));
    }

    [HttpPost("unlock/{userId}")]
    [HasPermission(AuthPPermissions.UserChange)]
    public async Task<IActionResult> UnlockUser(string userId)
    {
        var user = await _userManager.FindByIdAsync(userId);
        if (user is null)
            return NotFound(new NotFoundResponse($"User '{userId}' not found."));

        // Clearing the end date ends the lockout, and the failed-attempt count is reset so earlier
        // failures do not lock the user again sooner.
        var result = await _userManager.SetLockoutEndDateAsync(user, null);
        if (result.Succeeded)
            result = await _userManager.ResetAccessFailedCountAsync(user);
        return result.Succeeded ? Ok() : BadRequest(new BadRequestResponse(result.Errors.Select(e => e.Description).ToList()));
    }

    /// <summary>An absolute link to an Identity account page, with {0} for the user id and {1} for the code.</summary>
    private string LinkFormat(string page)
    {
        // Url.Page would percent-encode braces, so marker words are used during generation and
        // swapped afterwards; the scheme makes the link absolute. A link ending in
        // userId=placeholderuserid&code=placeholdercode becomes userId={0}&code={1}.
        var url = Url.Page(page, pageHandler: null, values: new { area = "Identity", userId = USER_ID_MARKER, code = CODE_MARKER }, protocol: Request.Scheme);
        return url.Replace(USER_ID_MARKER, "{0}").Replace(CODE_MARKER, "{1}");
    }
}
