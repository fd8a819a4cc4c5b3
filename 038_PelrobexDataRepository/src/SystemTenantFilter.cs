/*
 * Defines an NHibernate filter named systemtenant with no parameters and the condition 1=1, which
 * is true for every row.
 */
using System.Collections.Generic;
using NHibernate.Engine;
using NHibernate.Mapping;
using NHibernate.Type;

namespace Pelrobex.Data.Repository
{
    public static class SystemTenantFilter
    {
        public const string FILTER_NAME = "systemtenant";

        public static FilterDefinition Definition()
        {
            return new FilterDefinition(FILTER_NAME, "1=1", new Dictionary<string, IType>(), false);
        }
    }
}
