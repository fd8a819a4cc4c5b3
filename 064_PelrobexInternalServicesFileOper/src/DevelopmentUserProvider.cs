/*
 * Fixed identity for Development runs: user id 1 with the single role Admin, as a new list on each
 * read.
 */
using Pelrobex.Data.Repository;
using System.Collections.Generic;

namespace Pelrobex.InternalServices.FileOperations
{
    public class DevelopmentUserProvider : IUserProvider
    {
        public string UserId => "1";

        public List<string> Role => new List<string> { "Admin"  };
    }
}
