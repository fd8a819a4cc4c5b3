/*
 * Extension that maps persistence exceptions to domain ones. Duplicate NHibernate identifiers and
 * SQL Server error 2601 (duplicate key in a unique index) become UniquenessViolationException, a
 * wrapped IllegalAccessException is unwrapped, and anything else is returned unchanged.
 */
using NHibernate;

namespace Pelrobex.Data.Repository.OM
{
	public static class NHibernateExceptionTranslator
	{
		public static System.Exception TranslateException (this System.Exception ex)
		{
			var nonUniqueObjectException = ex as NonUniqueObjectException;
			if (nonUniqueObjectException != null)
			{
				return new UniquenessViolationException(string.Format(RepositoryRsrc.SQL_EXCEPTION_DUP_KEY,
										nonUniqueObjectException.Identifier,
										nonUniqueObjectException.EntityName)
					, nonUniqueObjectException);
			}

			var s = ex as System.Data.SqlClient.SqlException;
			if (s != null && s.Number == 2601)
			{
				return new UniquenessViolationException(s.Message, s);
			}

			if (ex.InnerException is IllegalAccessException)
			{
				return ex.InnerException;
			}
			return ex;
		}
	}
}
