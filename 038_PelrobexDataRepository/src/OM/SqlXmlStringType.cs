/*
 * NHibernate SQL type describing a string column with DbType.String and a length of 4000.
 */
using NHibernate;
using NHibernate.SqlTypes;
using System;
using System.Data;

namespace Pelrobex.Data.Repository.OM
{
    [Serializable]
    public class SqlXmlStringType : SqlType
    {
        public SqlXmlStringType()
            : base(DbType.String, 4000) 
        {            
        }
    }
}
