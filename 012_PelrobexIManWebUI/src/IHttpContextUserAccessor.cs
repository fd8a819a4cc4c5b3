/*
 * Declares one method that returns the current user as a ClaimsPrincipal.
 */
using System.Security.Claims;

namespace Pelrobex.IManWebUI;

public interface IHttpContextUserAccessor
{
    ClaimsPrincipal GetUser();
}
