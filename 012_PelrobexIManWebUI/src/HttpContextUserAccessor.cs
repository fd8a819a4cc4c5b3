/*
 * Returns the current request's user as a ClaimsPrincipal, or null when none.
 */
using System.Security.Claims;
using System.Web;

namespace Pelrobex.IManWebUI
{
  public class HttpContextUserAccessor : IHttpContextUserAccessor
  {
    public ClaimsPrincipal GetUser()
    {
      return HttpContext.Current?.User as ClaimsPrincipal;
    }
  }
}
