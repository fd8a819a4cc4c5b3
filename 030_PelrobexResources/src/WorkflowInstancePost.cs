/*
 * Lists three posting modes, 1 to 3, converted through LocalisedEnumConverter.
 */
namespace Pelrobex.Resources;

using System.ComponentModel;

[TypeConverter(typeof(LocalisedEnumConverter))]
public enum WorkflowInstancePost
{
    Immediate = 1,
    Schedule = 2,
    InlinePost = 3
}
