/*
 * Transform kinds sit in explicitly numbered blocks, so adding a member inside one block does not
 * shift the values in the others.
 */
namespace Pelrobex.Resources;

using System.ComponentModel;

[TypeConverter(typeof(LocalisedEnumConverter))]
public enum TransformTypes
{
    eRead = 1,
    eWrite = 2,
    eFlatten = 3,
    eHeirarchy = 4,
    eMap = 5,
    eNormalise = 6,
    eDeNormalise = 7,
    eTranslate = 8,
    eMergeUnion = 9,
    eMergeJoin = 10,
    eAggregate = 11,
    eSort = 12,
    eFilter = 13,
    eGenerate = 14,

    /// <summary>
    /// The second block starts at 50, so 15 to 49 name no member.
    /// </summary>
    eSageAccpac = 50,
    eSage200 = 51,
    eSageCRM = 52,
    eSalesForce = 53,
    eCybersource = 54,
    eSagePay = 55,
    eSage50 = 56,
    eSageX3 = 57,

    /// <summary>
    /// 90 stands alone, ahead of the block running from 100 to 105.
    /// </summary>
    eCustomConnector = 90,
    eTaskEmail = 100,
    eTaskFTP = 101,
    eTaskFileSystem = 102,
    eTaskScript = 103,
    eTaskExecute = 104,
    eHttpRequestRead = 105
}
