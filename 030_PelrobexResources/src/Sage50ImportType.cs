/*
 * Fourteen import kinds are numbered 1 to 14 without gaps, System.ComponentModel converts them
 * through LocalisedEnumConverter, and the default value 0 names none.
 */
namespace Pelrobex.Resources;

using System.ComponentModel;

[TypeConverter(typeof(LocalisedEnumConverter))]
public enum Sage50ImportType
{
    eNominalJournal = 1,
    eCustomer = 2,
    eSalesInvoice = 3,
    eSalesReceipt = 4,
    eSupplier = 5,
    eAuditInvoice = 6,
    eSupplierPayment = 7,
    eSopOrder = 8,
    eStockTransfer = 9,
    eStockItem = 10,
    ePopOrder = 11,
    eCustomerAddress = 12,
    eCustomerPrice = 13,
    ePLPayment = 14
}
