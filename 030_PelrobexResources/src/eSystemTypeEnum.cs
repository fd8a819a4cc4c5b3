/*
 * System kinds carry explicit values with gaps, where 4 is skipped and 99, 100 and 299 stand apart
 * from the rest.
 */
namespace Pelrobex.Resources;

using System.ComponentModel;

[TypeConverter(typeof(LocalisedEnumConverter))]
public enum eSystemTypeEnum
{
    eSageAccpac = 1,
    eSageCRM = 2,
    eSage200 = 3,
    eCybersource = 5,
    eSagePay = 6,
    eSage50 = 7,
    eSageX3 = 8,
    eCustomConnector = 99,
    eSageCRMReader = 100,
    eCustomReader = 299
}
