/*
 * Three operations are numbered from 2, so the values 0 and 1 name no member.
 */
namespace Pelrobex.Resources;

using System.ComponentModel;

[TypeConverter( typeof( LocalisedEnumConverter ) )]
public enum eDBWriteSqlOperation
{
    eSQLBldrInsert = 2,
    eSQLBldrUpdate = 3,
    eSQLBldrInsertUpdate = 4
}
