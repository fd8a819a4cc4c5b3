/*
 * Permission flags combine, for example Enter | Approve gives 2 | 4 = 6.
 */
namespace Pelrobex.Resources;

using System;
using System.ComponentModel;

[TypeConverter(typeof(LocalisedEnumConverter))]
[Flags]
public enum WorkflowPermission
{
    Inquiry = 1,
    Enter = 2,
    Approve = 4,
    Admin = 8
}
