/*
 * Holds names shared by the transaction classes. These are the transaction ids each class expects
 * on its first transaction, the child collection that holds item rows, the object names passed to
 * the wrapper to pick mapped fields for request and reply parts, and the transaction field keys
 * that are read directly.
 */
namespace Pelrobex.Connectors.Cybersource
{
	internal class CybersourceConstants
	{
		/// <summary>
		/// These ids are compared with the first transaction's id, and a mismatch stops the run
		/// before any request is sent.
		/// </summary>
		public const string CYBSRC_AUTH_CAPTURE = "CCAuthCapture";
		public const string CYBSRC_AUTHORISATION = "CCAuth";
		public const string CYBSRC_AUTH_ITEMS = "Items";
		public const string CYBSRC_SUBSCRIPTION_SERVICE = "CreateSubscriptionService";
		public const string CYBSRC_VOID_SERVICE = "Void";

		public const string REQ_OBJ_CAPTURE_SERVICE = "ccCaptureService";
		public const string REQ_OBJ_PURCH_TOTALS = "PurchaseTotals";
		public const string REQ_OBJ_SUBSCRIPTION_INFO = "recurringSubscriptionInfo";
		public const string REQ_OBJ_BILL_TO = "BillTo";
		public const string REQ_OBJ_SHIP_TO = "ShipTo";
		public const string REQ_OBJ_CARD = "Card";
		public const string REQ_OBJ_BUS_RULES = "BusinessRules";
		public const string REQ_OBJ_MERCHANT_SEC_DATA = "MerchantSecureData";
		public const string REQ_OBJ_MERCHANT_DEF_DATA = "MerchantDefinedData";
		public const string REQ_OBJ_SUBSCRIPTION_CREATE = "PaySubscriptionCreateService";
		public const string REQ_OBJ_SUBSCRIPTION = "Subscription";
		public const string REQ_OBJ_VOID = "VoidService";

		public const string REP_OBJ_CAPTURE_SERVICE = "ccCaptureReply";
		public const string REP_OBJ_AUTHORISATION = "ccAuthReply";
		public const string REP_OBJ_VOID = "voidReply";
		public const string REP_OBJ_SUBSCRIPTION_CREATE = "PaySubscriptionCreateReply";

		public const string TRUE_STRING = "true";
		public const string FALSE_STRING = "false";

		/// <summary>
		/// These keys are read straight from a transaction, not through the wrapper's field
		/// mappings.
		/// </summary>
		public const string FIELD_MERCHANT_ID = "merchantReferenceCode";
		public const string FIELD_PROCESS_SUBSCRIPTION_AUTH = "processSubscriptionAuthorisation";
		public const string FIELD_SUBSCRIPTION_ID = "recurringSubscriptionInfo_subscriptionID";
		public const string FIELD_REQUEST_COMMENTS = "comments";
		public const string FIELD_ORD_REQUEST_TOKEN = "orderRequestToken";

		/// <summary>
		/// This is the license group that LicenseGrouping reports.
		/// </summary>
		public const string LICENSE_GROUP = "PaymentGateways";
		public const string ASSEMBLY = "Pelrobex.Cybersource";
	}
}
