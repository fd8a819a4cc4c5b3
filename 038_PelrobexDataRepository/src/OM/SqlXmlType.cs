/*
 * NHibernate SQL type that declares its column as DbType.Xml.
 */
using System;
using System.Data;
using System.Data.Common;
using NHibernate;
using NHibernate.SqlTypes;

namespace Pelrobex.Data.Repository.OM
{
    [Serializable]
    public class SqlXmlType : SqlType
    {
        public SqlXmlType()
            : base(DbType.Xml)
        {
        }
    }

}
