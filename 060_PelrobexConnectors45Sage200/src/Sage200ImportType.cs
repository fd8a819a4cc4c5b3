/*
 * Numeric ids for the imports, grouped by module in blocks of ten (NL from 1, SL from 10, PL from
 * 20, and so on). PushDataInterop casts the property bag's ImportType to this enum only after an
 * Enum.IsDefined check, so only these exact values get through. Gaps such as 3 to 9 are rejected
 * with a FormatException.
 */
using System.ComponentModel;
namespace Pelrobex.Connectors45.Sage200
{
    [TypeConverter(typeof(Sage200ResourceConverter))]
    public enum Sage200ImportType
    {
        // NL
        eNLManualEntry = 1,
        eNLCashEntry = 2,

        // SL
        eSLCustomer = 10,
        eSLInvoice = 11,
        eSLReceipt = 12,

        // PL
        ePLSupplier = 20,
        ePLInvoice = 21,
        ePLPayment = 22,

        // IC
        eICItem = 30,
        eSCAdjustment = 31,
        eSCTransfer = 32,

        // PB
        ePBSellPricing = 40,
        ePBDiscount = 41,
        ePBDiscountGroup = 42,

        // SOP
        eSOOrder = 50,
        eSODespatch = 51,
        eSOInvoicePrintPost = 52,
        eSOAllocate = 53,
        eSOPrintDespatchNote = 54,
        eSOPPrintPickingList = 55,
        eSOPDeliveryAddress = 56,
        eSOPPrintOrdAck = 57,

        // POP
        ePOOrder = 60,
        ePOReceiptReturn = 61,
        ePOReturn = 62,
        ePOConfirmDirectDelivery = 63,
        ePOInvoice = 64,
        ePOPrintOrder = 65,

        // CB
        eCBGroupedTransaction = 80,

        // BOM
        eBillOfMaterials = 90,
        eBOMBuild = 91,

        // TSE
        eTimesheet = 92,

        // PC
        ePCProject = 100, 
        ePCAdjustment = 101
    }
}
