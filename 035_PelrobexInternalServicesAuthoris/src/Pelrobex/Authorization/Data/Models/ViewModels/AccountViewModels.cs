using System.ComponentModel.DataAnnotations;

namespace Pelrobex.Authorization.Data.Models.ViewModels;

// The account shapes of the authorisation service's API (api/UserManagement, api/users), as the Blazor UI sends and
// reads them.

/// <summary>The signed-in user's own details.</summary>
public class UserDetails
{
    public UserDetails()
    {
    }

    public UserDetails(string email, string phoneNumber, string userName, bool mustChangePassword)
    {
        Email = email;
        PhoneNumber = phoneNumber;
        UserName = userName;
        MustChangePassword = mustChangePassword;
    }

    public string Id { get; set; }

    public string UserName { get; set; }

    public string Email { get; set; }

    public string PhoneNumber { get; set; }

    public bool MustChangePassword { get; set; }
}

/// <summary>A user as the user maintenance lists and edits it.</summary>
public class UserDetailsViewModel
{
    public string Id { get; set; }

    public string UserName { get; set; }

    public string Email { get; set; }

    public bool EmailConfirmed { get; set; }

    public string PhoneNumber { get; set; }

    public bool PhoneNumberConfirmed { get; set; }

    public bool TwoFactorEnabled { get; set; }

    public int AccessFailedCount { get; set; }

    public bool LockoutEnabled { get; set; }

    public DateTimeOffset? LockoutEnd { get; set; }

    public bool MustChangePassword { get; set; }

    public List<string> RoleNames { get; set; } = new List<string>();
}

/// <summary>A new user with a password.</summary>
public class RegisterViewModel
{
    public string UserName { get; set; }

    public string Email { get; set; }

    public string PhoneNumber { get; set; }

    public string Password { get; set; }

    public string ConfirmPassword { get; set; }

    public List<string> RoleNames { get; set; } = new List<string>();

    /// <summary>Whether the user is e-mailed a link to confirm the address.</summary>
    public bool SendEmail { get; set; }
}

/// <summary>A new user created by an administrator, without a password: the user sets one from an e-mailed link.</summary>
public class AdminCreateUserViewModel
{
    public string UserName { get; set; }

    public string Email { get; set; }

    public string PhoneNumber { get; set; }

    public List<string> RoleNames { get; set; } = new List<string>();

    public bool SendEmail { get; set; }
}

/// <summary>The signed-in user's password change.</summary>
public class ChangePasswordRequest
{
    [Required]
    public string CurrentPassword { get; set; }

    [Required]
    public string NewPassword { get; set; }
}
