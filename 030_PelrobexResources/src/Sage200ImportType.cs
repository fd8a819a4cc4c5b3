/*
 * Declares import kinds as explicitly numbered integer codes starting at 1, in bands spaced by
 * tens with unused numbers between them, converted through LocalisedEnumConverter via its
 * TypeConverter attribute.
 */
namespace Pelrobex.Resources
{
	

	[System.ComponentModel.TypeConverterAttribute(typeof(LocalisedEnumConverter))]
	public enum Sage200ImportType:int
	{	eNLManualEntry	=  1, 
		eNLCashEntry	=  2,
		eSLCustomer		= 10, 
		eSLInvoice		= 11,
		eSLReceipt		= 12,
		ePLSupplier		= 20,
		ePLInvoice		= 21,
		ePLPayment		= 22,
		eICItem			= 30,
		eSCAdjustment	= 31,
		eSCTransfer		= 32,
		ePBSellPricing	= 40,
		ePBDiscount		= 41,
		ePBDiscountGroup= 42,
		eSOOrder		= 50,
		eSODespatch		= 51,
		eSOInvoicePrintPost = 52,
		eSOAllocate			= 53, 
		eSOPrintDespatchNote = 54, 
		eSOPPrintPickingList = 55, 
		eSOPDeliveryAddress  = 56,  
		eSOPPrintOrdAck		 = 57,
		ePOOrder			= 60,
		ePOReceiptReturn	= 61,
		ePOReturn			= 62,
		ePOConfirmDirectDelivery = 63,
		ePOInvoice			= 64,
		ePOPrintOrder		= 65,
		/// <summary>
		/// No member uses 70 to 79, so 80 follows 65 directly.
		/// </summary>
		eCBGroupedTransaction = 80,
		eBillOfMaterials		= 90,
		eBOMBuild				= 91
	}	
}
