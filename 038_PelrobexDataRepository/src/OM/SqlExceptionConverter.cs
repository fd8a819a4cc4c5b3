/*
 * Turns ADO errors raised inside NHibernate into repository exceptions. SQL Server errors 208 and
 * 2627 become InvalidObjectException and UniquenessViolationException. Any other SqlException is
 * returned unwrapped, and errors that are not SqlExceptions go to NHibernate's generic handling.
 */
using System;
using System.Data.SqlClient;
using NHibernate.Exceptions;
using Pelrobex.Resources;
using SessionException =  NHibernate.Exceptions.GenericADOException;

namespace Pelrobex.Data.Repository.OM
{
    class SqlExceptionConverter : ISQLExceptionConverter
    {
        const int INVALID_OBJECT_EX_NO = 208;
        const int DUPLICATE_KEY_EX_NO  = 2627;

        public Exception Convert(AdoExceptionContextInfo exInfo)
        {
            if (ADOExceptionHelper.ExtractDbException(exInfo.SqlException) is SqlException sqlEx)
            {
                switch (sqlEx.Number)
                {
                    case INVALID_OBJECT_EX_NO:
                        return new InvalidObjectException(sqlEx.Message, sqlEx);
                    case DUPLICATE_KEY_EX_NO:
                        // The message is built from the resource format with the entity id and
                        // entity name, and the SqlException stays as the inner exception.
                        return new UniquenessViolationException(
                            string.Format(RepositoryRsrc.SQL_EXCEPTION_DUP_KEY,
                                          exInfo.EntityId,
                                          exInfo.EntityName),
                            sqlEx);
                }

                return sqlEx;
            }

            return SQLStateConverter.HandledNonSpecificException(exInfo.SqlException, exInfo.Message, exInfo.Sql);
        }

    }
}
