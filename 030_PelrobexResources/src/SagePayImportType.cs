/*
 * Thirteen transaction kinds are numbered 1 to 13 without gaps, and because the numbers are
 * explicit, reordering the members keeps each value.
 */
namespace Pelrobex.Resources;

using System.ComponentModel;

[TypeConverter(typeof(LocalisedEnumConverter))]
public enum SagePayImportType
{
    eAbort = 1,
    eAuthorise = 2,
    eCancel = 3,
    ePurchase = 4,
    eRefund = 5,
    eRelease = 6,
    eRepeat = 7,
    eToken = 8,
    eVoid = 9,
    eDeferred = 10,
    eAuthenticate = 11,
    eRepeatDeferred = 12,
    eTransactionDetail = 13
}
