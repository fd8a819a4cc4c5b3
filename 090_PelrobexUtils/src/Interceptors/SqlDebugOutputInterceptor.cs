/*
 * An NHibernate interceptor that overrides statement preparation and returns the base
 * implementation's result for each prepared SQL string.
 */
using NHibernate;
using NHibernate.SqlCommand;

namespace Pelrobex.Utils.Interceptors
{
    public class SqlDebugOutputInterceptor : EmptyInterceptor
    {
        public override SqlString OnPrepareStatement(SqlString sql)
        {
            var output = string.Format("NHibernate Query: {0}", sql);
            return base.OnPrepareStatement(sql);
        }
    }
}
