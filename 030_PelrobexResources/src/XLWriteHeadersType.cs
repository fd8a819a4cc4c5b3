/*
 * Three header placements are numbered from 0, so the default value is eNoHeaders.
 */
namespace Pelrobex.Resources;

using System.ComponentModel;

[TypeConverter(typeof(LocalisedEnumConverter))]
public enum XLWriteHeadersType
{
    eNoHeaders = 0,
    eAtStartOfFile = 1,
    eAtStartOfGroup = 2
}
