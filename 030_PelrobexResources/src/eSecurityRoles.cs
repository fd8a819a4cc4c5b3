/*
 * Lists two roles, 1 and 2, converted through LocalisedEnumConverter.
 */
namespace Pelrobex.Resources;

using System.ComponentModel;

[TypeConverter(typeof(LocalisedEnumConverter))]
public enum eSecurityRoles
{
    eScheduleJob = 1,
    eMaintainLookups = 2
}
