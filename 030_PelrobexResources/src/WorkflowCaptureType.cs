/*
 * Lists three capture points, 1 to 3, converted through LocalisedEnumConverter.
 */
namespace Pelrobex.Resources;

using System.ComponentModel;

[TypeConverter(typeof(LocalisedEnumConverter))]
public enum WorkflowCaptureType
{
    PreTransform = 1,
    PostTransform = 2,
    Exception = 3
}
