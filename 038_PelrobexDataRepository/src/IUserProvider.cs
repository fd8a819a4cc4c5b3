/*
 * Supplies a user id together with that user's list of roles.
 */
using System.Collections.Generic;

namespace Pelrobex.Data.Repository
{
    public interface IUserProvider
    {
        string UserId { get; }
        List<string> Role { get; }
    }
}
