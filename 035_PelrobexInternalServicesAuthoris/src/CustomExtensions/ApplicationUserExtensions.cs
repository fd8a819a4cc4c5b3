/*
 * Records the current UTC time as the user's last password change, on the in-memory object only;
 * nothing is saved here.
 */
using Pelrobex.Authorization.DatabaseManagement.Models;

namespace Pelrobex.InternalServices.Authorisation.CustomExtensions
{
    public static class ApplicationUserExtensions
    {        
        
        public static void MarkPasswordChanged(this ApplicationUser user)
        {
            user.LastPasswordChangedDate = DateTime.UtcNow;
        }
    
    }
}
