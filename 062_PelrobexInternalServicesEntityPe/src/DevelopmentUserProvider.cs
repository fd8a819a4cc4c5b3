/*
 * Reports a fixed user id "1" and a new single-entry "Admin" role list on every access, whatever
 * the request.
 */
using Pelrobex.InternalServices.ClientCore;
using Pelrobex.Data.Repository;
using System.Collections.Generic;
using Microsoft.AspNetCore.Http;

namespace Pelrobex.InternalServices.EntityPersistence
{
    public class DevelopmentUserProvider : IUserProvider
    {
        public string UserId => "1";

        public List<string> Role => new List<string>() { "Admin" };
    }

}
