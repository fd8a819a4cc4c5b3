namespace Pelrobex.Connectors45.Sage200
{
	using System.ComponentModel;

	/// <summary>
    /// identifies the Sage 200 module and function to be imported. Never renumber, always add items on at the 
    /// end of the enumeration.
    /// </summary>
	[TypeConverter(typeof(Sage200ResourceConverter))]
	public enum Sage200ImportType
	{
		/// <summary>
		/// NL Manual Journal Entry
		/// </summary>
		eNLManualEntry = 1
		/// <summary>
		/// NL Cash Journal Entry
		/// </summary>
		, eNLCashEntry = 2
		/// <summary>
		/// SL Customer Master
		/// </summary>
		, eSLCustomer = 10
		/// <summary>
		/// SL Invoice/Credit Note
		/// </summary>
		, eSLInvoice = 11
		/// <summary>
		/// SL 'sales' (ie non-credit) Receipt
		/// </summary>
		, eSLReceipt = 12
		/// <summary>
		/// PL Supplier Master
		/// </summary>
		, ePLSupplier = 20
		/// <summary>
		/// PL Purchase Invoice/Credit Note
		/// </summary>
		, ePLInvoice = 21
		/// <summary>
		/// PL 'purchase' (ie non-credit) payment
		/// </summary>
		, ePLPayment = 22
		/// <summary>
		/// IC Stock Item Master
		/// </summary>
		, eICItem = 30
		/// <summary>
		/// IC Stock Adjustment
		/// </summary>
		, eSCAdjustment = 31
		/// <summary>
		/// IC Stock Transfer
		/// </summary>
		, eSCTransfer = 32
		/// <summary>
		/// PB Price Book Item
		/// </summary>
		, ePBSellPricing = 40
		/// <summary>
		/// PB Discount
		/// </summary>
		, ePBDiscount = 41
		/// <summary>
		/// PB Discount Group
		/// </summary>
		, ePBDiscountGroup = 42
		/// <summary>
		/// SOP Sales Order
		/// </summary>
		, eSOOrder = 50
		/// <summary>
		/// SOP Despatch/Return
		/// </summary>
		, eSODespatch = 51
		/// <summary>
		/// SOP Post Invoice/Credit Note
		/// </summary>
		, eSOInvoicePrintPost = 52
		/// <summary>
		/// SOP Allocate Sales Order
		/// </summary>
		, eSOAllocate = 53
		/// <summary>
		/// SOP Print Despatch Note
		/// </summary>
		, eSOPrintDespatchNote = 54
		/// <summary>
		/// SOP Print Pick List
		/// </summary>
		, eSOPPrintPickingList = 55
		/// <summary>
		/// SOP Delivery Address Maintenance
		/// </summary>
		, eSOPDeliveryAddress = 56
		/// <summary>
		/// SOP Print Order Acknowledgment
		/// </summary>
		, eSOPPrintOrdAck = 57
		/// <summary>
		/// PO Purchase Order
		/// </summary>
		, ePOOrder = 60
		/// <summary>
		/// PO Receipt/Return
		/// </summary>
		, ePOReceiptReturn = 61
		/// <summary>
		/// PO Return
		/// </summary>
		, ePOReturn = 62
		/// <summary>
		/// PO Confirm Direct Delivery
		/// </summary>
		, ePOConfirmDirectDelivery = 63
		/// <summary>
		/// PO Invoice
		/// </summary>
		, ePOInvoice = 64
		/// <summary>
		/// PO Print Order
		/// </summary>
		, ePOPrintOrder = 65
		/// <summary>
		/// Cash book grouped transaction
		/// </summary>
		, eCBGroupedTransaction = 80
		/// <summary>
		/// define components ie. BOM
		/// </summary>
		, eBillOfMaterials = 90
		/// <summary>
		/// Build an Assembly
		/// </summary>
		, eBOMBuild = 91
		/// <summary>
		/// Timesheet
		/// </summary>
		, eTimesheet = 92
	}
}
