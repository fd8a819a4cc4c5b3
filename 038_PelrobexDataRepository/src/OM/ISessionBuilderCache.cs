/*
 * Returns the session builder for a given integer tenant id.
 */
using System.Collections.Concurrent;

namespace Pelrobex.Data.Repository.OM
{
    public interface ISessionBuilderCache
    {
        ISessionBuilder Get(int tenantId);
    }
}
