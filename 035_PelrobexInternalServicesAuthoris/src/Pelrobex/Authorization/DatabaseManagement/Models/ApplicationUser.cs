using Microsoft.AspNetCore.Identity;

namespace Pelrobex.Authorization.DatabaseManagement.Models;

/// <summary>
/// An Identity user with the password-rotation state: a change can be forced, and the last change (UTC) dates the
/// expiry.
/// </summary>
public class ApplicationUser : IdentityUser
{
    public bool MustChangePassword { get; set; }

    public DateTime? LastPasswordChangedDate { get; set; }
}
