/*
 * Renders views about the current user: the claims principal itself, an info page, and the
 * permissions that IUsersPermissionsService returns for that principal.
 */
using Pelrobex.AuthPermissions.BaseCode.CommonCode;
using Pelrobex.AuthPermissions.BaseCode.PermissionsCode;
using Microsoft.AspNetCore.Mvc;

namespace Pelrobex.InternalServices.Authorisation.Controllers;

public class LoggedInUserController : Controller
{
    public IActionResult Index()
    {
        return View(User);
    }

    public async Task<IActionResult> AuthUserInfo()
    {
        if (User.Identity?.IsAuthenticated ?? false)
        {
            var userId = User.GetUserIdFromUser();
        }
        return View();
    }

    public IActionResult UserPermissions([FromServices] IUsersPermissionsService service)
    {
        // The service is resolved from dependency injection for this action only, not through the
        // constructor.
        return View(service.PermissionsFromUser(HttpContext.User));
    }
}
