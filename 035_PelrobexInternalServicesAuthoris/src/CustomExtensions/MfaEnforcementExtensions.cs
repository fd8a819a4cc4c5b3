/*
 * Reads the two-factor switch from the first SYSOPTS row on every call. It catches nothing, so
 * database errors reach the caller.
 */
using Pelrobex.Utils.Data;
using Pelrobex.Utils.Model;

namespace Pelrobex.InternalServices.Authorisation.CustomExtensions
{
    public static class MfaEnforcementExtensions
    {
        public static bool IsMfaEnforced(this IConfigurationProvider configurationProvider)
        {
            var database = new PelrobexDatabaseUtilities(configurationProvider);
            using var result = database.RetrieveTable("SYSOPTS");
            if (result.Rows.Count == 0)
            {
                return false;
            }

            var sysOptions = result.Rows[0];
            // Null counts as off; any other value must be a boxed bool or the cast throws.
            return sysOptions["TWOFACTORENABLED"] != DBNull.Value
                   && (bool)sysOptions["TWOFACTORENABLED"];
        }
    }
}
