/*
 * Four parameter kinds are numbered from 0, so the default value is Field.
 */
namespace Pelrobex.Resources;

using System.ComponentModel;

[TypeConverter(typeof(LocalisedEnumConverter))]
public enum FormUrlMultipartParameterType
{
    Field = 0,
    File = 1,
    ContentDisposition = 2,
    Boundary = 3
}
