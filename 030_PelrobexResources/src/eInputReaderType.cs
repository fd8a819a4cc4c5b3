/*
 * Fifteen reader kinds are numbered 1 to 15 without gaps, and because the numbers are explicit,
 * reordering the members keeps each value while the default 0 names none.
 */
namespace Pelrobex.Resources;

using System.ComponentModel;

[TypeConverter( typeof( LocalisedEnumConverter ) )]
public enum eInputReaderType
{
    eCSVReader = 1,
    eDBReader = 2,
    eXMLReader = 3,
    eMSMQReader = 4,
    eAccpacReader = 5,
    eFixedLengthReader = 6,
    eXLReader = 7,
    eSageCRMReader = 8,
    eSDataReader = 9,
    eCustomReader = 10,
    eEMailReader = 11,
    eJSONReader = 12,
    eHttpRequestReader = 13,
    eParameterReader = 14,
    eFormURLEncodedReader = 15
}
