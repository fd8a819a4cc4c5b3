using Pelrobex.Data.Repository.Lookups;

namespace Pelrobex.Data.Repository;

public static class AccountUtil
{
    ///<summary>Returns true if the user role is Admins</summary>
    public static bool IsAdmin(this IUserProvider value)
    {
        // Matches when the role string contains the admin role name anywhere, so it is a substring
        // test rather than an exact comparison.
        if (value.Role.Contains(RoleType.Admin.ToString()))
        {
            return true;
        }
        return false;
    }
}
