/*
 * Supplies a fixed development identity: user id "1", holding only the "Admin" role.
 */
using Pelrobex.Data.Repository;

namespace Pelrobex.InternalServices.Integration;

public class DevelopmentUserProvider: IUserProvider
{
    public string UserId
    {
        get { return "1"; }
    }

    public List<string> Role
    {
        get { return new List<string>{"Admin"}; }
    }
}
