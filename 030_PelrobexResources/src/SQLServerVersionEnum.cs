/*
 * Lists SQL Server releases as enum values, with conversion handled by the attached
 * LocalisedEnumConverter.
 */
using System.ComponentModel;

namespace Pelrobex.Resources
{
    [TypeConverter(typeof(LocalisedEnumConverter))]
    public enum SQLServerVersionEnum
    {
        /// <summary>
        /// Each value equals that release's major version number, so numbering starts at 9, not
        /// zero.
        /// </summary>
        SQLServer2005 = 9,
        SQLServer2008 = 10,
        SQLServer2012 = 11,
        SQLServer2014 = 12,
        SQLServer2016 = 13
    }
}
