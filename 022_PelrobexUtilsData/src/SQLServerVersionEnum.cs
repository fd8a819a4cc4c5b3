using System;
using Pelrobex.Resources;

namespace Pelrobex.Utils.Data {
    /// <summary>
    /// Define the version for the SQL Database engine. Used for SQL Integration Manager Store only. Comparison only
    /// performed on SQL Server engines.
    /// </summary>
    [System.ComponentModel.TypeConverterAttribute(typeof(UtilsEnumConverter))]
    public enum SQLServerVersionEnum {
        /// <summary>
        /// SQL Server 2005 database engine.
        /// </summary>
        SQLServer2005 = 9,

        /// <summary>
        /// SQL Server 2008 database engine.
        /// </summary>
        SQLServer2008 = 10,

        /// <summary>
        /// SQL Server 2012 database engine.
        /// </summary>
        SQLServer2012 = 11,
        /// <summary>
        /// SQL Server 2014 database engine.
        /// </summary>
        SQLServer2014 = 12,
        /// <summary>
        /// SQL Server 2016 database engine.
        /// </summary>
        SQLServer2016 = 13,
        /// <summary>
        /// SQL Server 2017 database engine.
        /// </summary>
        SQLServer2017 = 14,
        /// <summary>
        /// SQL Server 2019 database engine.
        /// </summary>
        SQLServer2019 = 15,
        /// <summary>
        /// SQL Server 2022 database engine.
        /// </summary>
        SQLServer2022 = 16,
        /// <summary>
        /// SQL Server 2025 database engine.
        /// </summary>
        SQLServer2025 = 17,
    }
}
