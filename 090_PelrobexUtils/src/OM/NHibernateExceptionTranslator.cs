using System;
using NHibernate;
using System.Data.SqlClient;

namespace Pelrobex.Utils.OM
{
    public static class NHibernateExceptionTranslator
    {
        private const int DUPLICATE_KEY_EX_NO = 2601;

        /// <summary>
        /// Maps a NonUniqueObjectException, or a SqlException numbered 2601, to
        /// UniquenessViolationException with the original as the inner exception. Anything else,
        /// including a SqlException wrapped inside another exception, comes back unchanged, so
        /// callers can throw the result directly.
        /// </summary>
        public static Exception TranslateException(this Exception ex)
        {          

            NonUniqueObjectException nonUni = ex as NonUniqueObjectException;
            if (nonUni != null)
            {
                return new UniquenessViolationException(string.Format(UtilsRsrc.SQL_EXCEPTION_DUP_KEY, nonUni.Identifier, nonUni.EntityName), nonUni);
            }

            SqlException sqlEx = ex as SqlException;
            if (sqlEx != null && sqlEx.Number == DUPLICATE_KEY_EX_NO)
            {
                return new UniquenessViolationException(sqlEx.Message, sqlEx);
            }

            return ex;
        }

    }
}
