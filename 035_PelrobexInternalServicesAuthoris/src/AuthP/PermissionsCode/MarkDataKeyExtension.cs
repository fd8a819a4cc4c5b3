using System.Linq;
using Microsoft.EntityFrameworkCore;
using Pelrobex.AuthPermissions.BaseCode.CommonCode;

namespace Pelrobex.InternalServices.Authorisation.AuthP.PermissionsCode
{
    /// <summary>
    /// This adds the DataKey to entities that have the IDataKeyFilterReadWrite interface
    /// </summary>
    public static class MarkDataKeyExtension
    {
        /// <summary>
        /// This finds all the entities that are being created and has the IDataKeyFilterReadWrite interface.
        /// If they also the DataKey property is null then it add the accessKey
        /// </summary>
        /// <param name="context"></param>
        /// <param name="accessKey">This is the string used by a query to filter the tenant data</param>
        public static void MarkWithDataKeyIfNeeded(this DbContext context,
            string accessKey)
        {
            // Only Added entries are stamped; existing rows keep their key. Call this before
            // SaveChanges so new rows are written with the key.
            foreach (var entity in context.ChangeTracker.Entries()
                .Where(e => e.State == EntityState.Added))
            {
                // A DataKey set explicitly is never overwritten; only null keys receive accessKey.
                if (entity.Entity is IDataKeyFilterReadWrite hasDataKey && hasDataKey.DataKey == null)
                {
                    hasDataKey.DataKey = accessKey;
                }
            }
        }
    }
}
