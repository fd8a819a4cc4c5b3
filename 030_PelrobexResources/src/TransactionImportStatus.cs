/*
 * Lists four import outcomes, 1 to 4, converted through LocalisedEnumConverter.
 */
namespace Pelrobex.Resources;

using System.ComponentModel;

[TypeConverter(typeof(LocalisedEnumConverter))]
public enum TransactionImportStatus
{
    eSuccess = 1,
    eFailed = 2,
    eWarning = 3,
    eDeleted = 4
}
