/*
 * Lists SQL Server releases as explicit integer values rising from 9 to 16.
 */
using System.ComponentModel;
using Pelrobex.Utils;

namespace Pelrobex.Utils
{
    /// <summary>
    /// Text conversion goes through UtilsEnumConverter instead of the default enum converter.
    /// </summary>
    [TypeConverter(typeof(UtilsEnumConverter))]
    public enum SQLServerVersionEnum
    {
        SQLServer2005 = 9,
        SQLServer2008 = 10,
        SQLServer2012 = 11,
        SQLServer2014 = 12,
        SQLServer2016 = 13,
        SQLServer2017 = 14,
        SQLServer2019 = 15,
        SQLServer2022 = 16
    }
}
