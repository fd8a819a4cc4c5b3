/*
 * Nine writer kinds are numbered 1 to 9 without gaps, and System.ComponentModel converts them
 * through LocalisedEnumConverter.
 */
namespace Pelrobex.Resources;

using System.ComponentModel;

[TypeConverter(typeof(LocalisedEnumConverter))]
public enum eOutputWriterType
{
    eCSVWriter = 1,
    eDBWriter = 2,
    eMSMQWriter = 3,
    eXMLWriter = 4,
    eFixedLengthWriter = 5,
    eXLWriter = 6,
    eJSONWriter = 7,
    eFormURLWriter = 8,
    eRedirectWriter = 9
}
