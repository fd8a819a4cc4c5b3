/*
 * Six verbs numbered 1 to 6 that, unlike HttpMethod, do not combine as flags.
 */
namespace Pelrobex.Resources;

using System.ComponentModel;

[TypeConverter(typeof(LocalisedEnumConverter))]
public enum HttpVerb
{
    eGet = 1,
    ePost = 2,
    ePut = 3,
    eMerge = 4,
    ePatch = 5,
    eDelete = 6
}
