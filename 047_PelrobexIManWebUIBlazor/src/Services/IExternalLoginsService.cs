/*
 * Lists external logins and removes a given one, returning an OperationResult.
 */
using System.Collections.Generic;
using Pelrobex.Authorization.Data.Models;

namespace Pelrobex.IManWebUI.Blazor.Services;

public interface IExternalLoginsService
{
    Task<IEnumerable<UserLoginInfo>> GetExternalLoginsAsync();
    Task<OperationResult> RemoveExternalLoginAsync(UserLoginInfo userloginInfo);
}
