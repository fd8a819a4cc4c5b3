/*
 * Runs an Identity operation for a Razor page, copies any failure messages into its model state,
 * and returns whether the operation succeeded.
 */
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc.RazorPages;

namespace Pelrobex.InternalServices.Authorisation.CustomExtensions
{
    public static class PageModelExtensions
    {
        public static async Task<bool> RunIdentityAction(this PageModel page, Func<Task<IdentityResult>> action)
        {
            IdentityResult result = await action.Invoke();

            if (!result.Succeeded)
            {
                foreach (IdentityError error in result.Errors)
                {
                    // The empty key makes each one a model-wide error, not tied to a single field.
                    page.ModelState.AddModelError(string.Empty, error.Description);
                }

                return false;
            }

            return true;
        }
    }
}
