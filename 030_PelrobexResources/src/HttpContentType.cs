/*
 * Six content kinds are numbered from 0, so an unset value reads as eNone.
 */
namespace Pelrobex.Resources;

using System.ComponentModel;

[TypeConverter(typeof(LocalisedEnumConverter))]
public enum HttpContentType
{
    eNone = 0,
    eJSON = 1,
    eXml = 2,
    eSOAPXml = 3,
    eTextCSV = 4,
    eFormURL = 5
}
