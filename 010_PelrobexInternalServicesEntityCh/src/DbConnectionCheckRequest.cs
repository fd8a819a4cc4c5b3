/*
 * Describes one connection to check: an identifier, a description, a connection string and named
 * parameters, all settable with no validation here.
 */
using System.Collections.Generic;

namespace Pelrobex.InternalServices.EntityCheck.Model
{
    public class DbConnectionCheckRequest
    {
        public string Id { get; set; }
        public string Description { get; set; }
        public string ConnectionString { get; set; }
        public List<ExpandoStringParameter> Parameters { get; set; }
    }
}
