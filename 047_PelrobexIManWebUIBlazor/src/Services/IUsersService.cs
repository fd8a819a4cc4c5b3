/*
 * Contract for listing, reading, registering, updating, deleting, locking and unlocking users; the
 * write operations report failure through an OperationResult's messages.
 */
using Pelrobex.Authorization.Data.Models;
using Pelrobex.Authorization.Data.Models.Request;
using Pelrobex.Authorization.Data.Models.ViewModels;

namespace Pelrobex.IManWebUI.Blazor.Services;

/// <summary>
/// The users of the authorisation service (manage/users).
/// </summary>
public interface IUsersService
{
    /// <summary>
    /// A request left at its defaults asks for page 1 with 20 users.
    /// </summary>
    Task<PagedList<UserDetailsViewModel>> GetUsers(GetUsersRequest request);
    Task<OperationResult> RegisterUser(RegisterViewModel registerViewModel);
    Task<UserDetailsViewModel> GetUser(string userName);
    Task<UserDetailsViewModel> GetUserById(string userId);
    Task<OperationResult> UpDateUser(UserDetailsViewModel userDetails);
    Task<OperationResult> DeleteUser(UserDetailsViewModel userDetails);
    Task<OperationResult> LockUser(UserDetailsViewModel userDetails);
    Task<OperationResult> UnlockUser(UserDetailsViewModel userDetails);
}
