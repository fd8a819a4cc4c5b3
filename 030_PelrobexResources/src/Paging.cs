/*
 * Seven paging styles are numbered 1 to 7, so the default value 0 names none.
 */
namespace Pelrobex.Resources;

using System.ComponentModel;

[TypeConverter(typeof(LocalisedEnumConverter))]
public enum Paging
{
    eNone = 1,
    eUrl = 2,
    eJSONBody = 3,
    eXmlBody = 4,
    eJSONResponse = 5,
    eXmlResponse = 6,
    eHeaderLink = 7
}
