/*
 * Hooks NHibernate's statement preparation and hands each SQL string on to the base interceptor
 * unchanged.
 */
using NHibernate;
using NHibernate.SqlCommand;

namespace Pelrobex.Data.Repository.Interceptors
{
  public class SqlDebugOutputInterceptor : EmptyInterceptor
  {
    public override SqlString OnPrepareStatement(SqlString sql)
    {
      string.Format("NHibernate Query: {0}", sql);
      return base.OnPrepareStatement(sql);
    }
  }
}
