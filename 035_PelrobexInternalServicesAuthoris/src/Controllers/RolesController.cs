/*
 * Exposes a GET endpoint at api/Roles that returns the role list for the calling user, open only
 * to authenticated callers holding the RoleRead permission.
 */
using System;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelrobex.AuthPermissions;
using Pelrobex.AuthPermissions.AdminCode;
using Pelrobex.AuthPermissions.AspNetCore;
using Pelrobex.AuthPermissions.BaseCode.CommonCode;
using Pelrobex.InternalServices.Authorisation.AuthPermisssion;

namespace Pelrobex.InternalServices.Authorisation.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    [Authorize]
    public class RolesController : Controller
    {
        private readonly IAuthRolesAdminService _authRolesAdmin;

        public RolesController(IAuthRolesAdminService authRolesAdmin)
        {
            _authRolesAdmin = authRolesAdmin;
        }

        [HttpGet]
        [HasPermission(AuthPPermissions.RoleRead)]
        public IActionResult GetRoles()
        {
            // The caller's user id comes from the claims principal and is the only input
            // GetRolesList receives.
            var userId = User.GetUserIdFromUser();

            // Any exception from the lookup becomes a 500 response whose details field carries the
            // exception message.
            try
            {
                var roles = _authRolesAdmin.GetRolesList(userId);
                return Ok(roles); // Return the roles as a list of strings
            }
            catch (Exception ex)
            {
                // Handle errors gracefully
                return StatusCode(500, new { error = "An error occurred while processing your request.", details = ex.Message });
            }
        }
    }
}
