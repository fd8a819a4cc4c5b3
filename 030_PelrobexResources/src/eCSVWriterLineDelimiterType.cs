/*
 * Seven line delimiter choices are numbered 1 to 7, so the default value 0 names none.
 */
namespace Pelrobex.Resources;

using System.ComponentModel;

[TypeConverter(typeof(LocalisedEnumConverter))]
public enum eCSVWriterLineDelimiterType
{
    eCRLF = 1,
    eCR = 2,
    eLF = 3,
    eNEL = 4,
    eFF = 5,
    ePS = 6,
    eLS = 7
}
