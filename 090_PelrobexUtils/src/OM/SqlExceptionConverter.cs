/*
 * Converts ADO errors raised inside NHibernate into this library's exception types when it is
 * registered as the sql_exception_converter.
 */
using NHibernate.Exceptions;
using NHibernate;
using System.Data.SqlClient;
using System;


namespace Pelrobex.Utils.OM
{
    class SqlExceptionConverter : ISQLExceptionConverter
    {
        //For the list of SQL Server errors (should be helpful on future),
        //see http://technet.microsoft.com/en-us/library/cc645603.aspx
        private const int INVALID_OBJECT_EX_NO = 208;
        /// <summary>
        /// This number differs from the 2601 handled in NHibernateExceptionTranslator; both paths
        /// end in UniquenessViolationException.
        /// </summary>
        private const int DUPLICATE_KEY_EX_NO = 2627;

        public Exception Convert(AdoExceptionContextInfo exInfo)
        {
            // For a SqlException, number 208 becomes InvalidObjectException and 2627 becomes
            // UniquenessViolationException naming the entity id and name. Other numbers return the
            // SqlException itself, and errors that are not SqlException go to NHibernate's
            // SQLStateConverter generic handling.
            SqlException sqlException = ADOExceptionHelper.ExtractDbException(exInfo.SqlException) as SqlException;
            if (sqlException != null)
            {
                switch (sqlException.Number)
                {
                    case (INVALID_OBJECT_EX_NO):
                        return new InvalidObjectException(sqlException.Message, sqlException);
                    case (DUPLICATE_KEY_EX_NO):
                        return new UniquenessViolationException(string.Format(UtilsRsrc.SQL_EXCEPTION_DUP_KEY,
                                                            exInfo.EntityId, exInfo.EntityName), sqlException);
                }
                return sqlException;
            }
            else
            {
                return SQLStateConverter.HandledNonSpecificException(exInfo.SqlException, exInfo.Message, exInfo.Sql);
            }

        }

    }
}
