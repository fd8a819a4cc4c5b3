/*
 * Has a single member at 1, so the default value 0 names no member.
 */
namespace Pelrobex.Resources;
using System.ComponentModel;

[TypeConverter(typeof(LocalisedEnumConverter))]
public enum ExternalImageSystem
{
    Visionetix = 1
}
