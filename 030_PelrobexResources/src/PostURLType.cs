/*
 * Three URL post styles are numbered from 0, so the default value is FormUrl.
 */
namespace Pelrobex.Resources;

using System.ComponentModel;

[TypeConverter(typeof(LocalisedEnumConverter))]
public enum PostURLType
{
    FormUrl = 0,
    ParameterisedUrl = 1,
    MultipartFormData = 2
}
