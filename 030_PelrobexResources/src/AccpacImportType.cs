/*
 * Declares integer codes for import kinds, each with an explicit value so that reordering members
 * never changes a number, laid out in bands with unused numbers between them.
 */
namespace Pelrobex.Resources
{
	

	/// <summary>
	/// TypeDescriptor.GetConverter on this enum returns LocalisedEnumConverter instead of the
	/// default EnumConverter.
	/// </summary>
	[System.ComponentModel.TypeConverterAttribute(typeof(LocalisedEnumConverter))]
	public enum AccpacImportType:int
	{
		/// <summary>
		/// Values start at 1, so default(AccpacImportType), which is 0, matches no named member.
		/// </summary>
		eGLAccount = 1,
		eGLBatch = 2,
		eGIBatch = 3,
		eGLBudgetSet = 4,
		/// <summary>
		/// Values 5 to 8 are unassigned; casting 6 to this type succeeds, but Enum.IsDefined
		/// returns false for it.
		/// </summary>
		eARNationalAccount = 9,
		eARCustomer = 10,
		eARCustomerShipTo = 11,
		eARCustomerComment = 12,
		eARInvoice = 13,
		eARReceipt = 14,
		aARAdjustment = 15,
		eARRefund = 16,
		eARRecurringInvoice = 17,
		eARInvoicePrint = 18,
		eARItem = 19,
		eAPVendor = 20,
		eAPVendorRemitTo = 21,
		eAPVendorComment = 22,
		eAPInvoice = 23,
		eZIInvoice = 24,
		eAPPayment = 25,
		eAPAdjustment = 26,
		eAPRecurringInvoice = 27,
		eAPControlPayment = 28,
		eICItem = 30,
		eICPricing = 31,
		eICVendorPricing = 32,
		eICCustomerItems = 33,
		eICVendorItems = 34,
		eICContractPricing = 35,
		eICAdjustment = 36,
		eICTransfer = 37,
		eICAssembly = 38,
		eICInternalUsage = 39,
		eICStockCount = 40,
		eICReceipt = 41,
		eICShipment = 42,
		eICBOM = 43,
		eICKitting = 44,
		eICManufacturersItems = 45,
		eICLocationDetails = 46,
		eICSerLotRecon = 47,
		eOEOrder = 50,
		eOEShipment = 51,
		eOEInvoice = 52,
		eOECreditDebitNote = 53,
		eOEInvoicePrint = 54,
		eOEOrdConfPrint = 55,
		eOEPickSlipPrint = 56,
		eOECreditNotePrint = 57,
		eOEQuotePrint = 58,
		ePOPurchaseOrder = 60,
		ePOReceipt = 61,
		ePOInvoice = 62,
		ePOReturn = 63,
		ePOCreditDebitNote = 64,
		ePOVendorContractCosts = 65,
		ePOPurchaseOrderRpt = 66,
		ePMCost = 70,
		ePMCharge = 71,
		ePMProject = 72,
		ePMOpeningBalances = 73,
		ePMMaterialUsage = 74,
		ePMMaterialReturn = 75,
		ePMMaterialAllocation = 76,
		ePMEquipmentUsage = 77,
		ePMReviseEstimates = 78,
		ePMAdjustments = 79,
		ePMBudgetMaintenance = 80,
		ePMUpdateRetainage = 81,
		ePMTimecard = 82,
		/// <summary>
		/// Numbers jump from 82 to 100 and later to 300, so range checks cannot assume contiguous
		/// values.
		/// </summary>
		eTXEntry = 100,
		eCSFXRate = 101,
		eBKEntry = 110,
		eCPTimeCard = 120,
		eUPTimeCard = 130,
		eAMAcquisition = 300,
		eAMAdjustment = 301,
		eCBBatch = 310
	}	
}
