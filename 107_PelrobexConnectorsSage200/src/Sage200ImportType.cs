/*
 * Numeric import types held in a transform's options and mapped to importers by
 * TransformSage200Interop. Values are grouped in tens by ledger, and an unnumbered member takes
 * the previous value plus one: eSLInvoice is 11, eSLReceipt is 12 and ePOPrintOrder is 65. Saved
 * options depend on these numbers, so renumbering changes which import a saved transform runs.
 */
using System.ComponentModel;

namespace Pelrobex.Connectors.Sage200
{
    [TypeConverter(typeof(Sage200ResourceConverter))]
    public enum Sage200ImportType
    {
        eNLManualEntry = 1,
        eNLCashEntry,

        eSLCustomer = 10,
        eSLInvoice,
        eSLReceipt,

        ePLSupplier = 20,
        ePLInvoice,
        ePLPayment,

        eICItem = 30,
        eSCAdjustment,
        eSCTransfer,

        ePBSellPricing = 40,
        ePBDiscount,
        ePBDiscountGroup,

        eSOOrder      = 50,
        eSODespatch   = 51,
        eSOInvoicePrintPost = 52,

        eSOAllocate  = 53,

        eSOPrintDespatchNote  = 54,
        eSOPPrintPickingList  = 55,
        eSOPDeliveryAddress   = 56,
        eSOPPrintOrdAck       = 57,

        ePOOrder = 60,
        ePOReceiptReturn,
        ePOReturn,
        ePOConfirmDirectDelivery,
        ePOInvoice,
        ePOPrintOrder,

        eCBGroupedTransaction = 80,

        eBillOfMaterials = 90,
        eBOMBuild,

        eTimesheet = 92,
    }
}
