/*
 * Gathers the string constants the connector works with: the protocol version it speaks, reply
 * status values, connection-string parameter names, operation and TxType names, and the form-field
 * and XML element names used as keys. Being const, each value is compiled into every place that
 * uses it, so changing one means rebuilding the code that refers to it.
 */
using System.Web;

using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Log;

namespace Pelrobex.Connectors.SagePay
{
    internal class SagePayConstants
    {
        /// <summary>
        /// SagePayMessage seeds every message with this value, and its ProtocolVersion setter
        /// rejects any other, so a reply declaring a different VPSProtocol fails to parse.
        /// </summary>
        public const string	SAGEPAY_PROTOCOL_VERSION			= "2.23";
        /// <summary>
        /// ReplyMessage.IsError treats OK as success for every transaction type, and REGISTERED or
        /// AUTHENTICATED as success only for aborts.
        /// </summary>
        public const string	SAGEPAY_STATUS_OK					= "OK";					// A pure SagePay defined constant
        public const string	SAGEPAY_STATUS_REGISTERED			= "REGISTERED";          // A pure SagePay defined constant
        public const string	SAGEPAY_STATUS_AUTHENTICATED		= "AUTHENTICATED";		// A pure SagePay defined constant
        public const string SAGEPAY_MSG_ENCODING				= "ISO-8859-15";		// The value Sage Pay encode messages with ...
        
	    public const string LICENSE_GROUP = "PaymentGateways";
	    public const string ASSEMBLY = "Pelrobex.SagePay" ;
	    
	    // Named parameters into the connection string ...
	    public const string CONNECT_STR_SERVER = "server";
	    public const string CONNECT_STR_TRACE = "trace";
	    public const string CONNECT_STR_USER = "ReportingUser" ;
	    public const string CONNECT_STR_PASS = "ReportingPass" ;

        public const string SAGEPAY_TOKEN = "Token";

	    public const string SAGEPAY_AUTH_ABORT = "Abort";
	    public const string SAGEPAY_AUTHORISATION = "Authorisation";
	    public const string SAGEPAY_PURCHASE =  "Purchase";
	    public const string SAGEPAY_AUTH_ITEMS = "Items";
	    public const string SAGEPAY_AUTH_RELEASE = "Release";
	    public const string SAGEPAY_REFUND = "Refund";
	    public const string SAGEPAY_REPEAT = "Repeat";
	    public const string SAGEPAY_TRANSACTION_DETAIL = "TransactionDetail";
    	
    	public const string SAGEPAY_TXTYPE_ABORT				= "ABORT";
	    public const string SAGEPAY_TXTYPE_AUTHORISE			= "AUTHORISE";
	    public const string SAGEPAY_TXTYPE_CANCEL			    = "CANCEL";
	    public const string SAGEPAY_TXTYPE_PAYMENT			    = "PAYMENT";
	    public const string SAGEPAY_TXTYPE_PAYMENT_DEFERRED	    = "DEFERRED";
	    public const string SAGEPAY_TXTYPE_PAYMENT_AUTHENTICATE	= "AUTHENTICATE";
    	public const string SAGEPAY_TXTYPE_REFUND			    = "REFUND";
    	public const string SAGEPAY_TXTYPE_RELEASE			    = "RELEASE";
    	public const string SAGEPAY_TXTYPE_REPEAT			    = "REPEAT";
	    public const string SAGEPAY_TXTYPE_REPEAT_DEFERRED	    = "REPEATDEFERRED";
	    public const string SAGEPAY_TXTYPE_TOKEN			    = "TOKEN";
	    public const string SAGEPAY_TXTYPE_VOID			        = "VOID";

    	// Field names which are pure defined constants within SagePay ...
    	public const string FIELD_PROTOCOL_VERSION			    = "VPSProtocol";
	    /// <summary>
	    /// These names act both as dictionary keys in SagePayMessage and as case labels in the
	    /// ReplyMessage parser. Matching is exact and case-sensitive, so a reply line named status
	    /// would not set Status and would instead land in the generic field store.
	    /// </summary>
	    public const string FIELD_TRANSACTION_TYPE			    = "TxType";
	    public const string FIELD_REPLY_STATUS				    = "Status";
	    public const string FIELD_REPLY_STATUS_DETAIL			= "StatusDetail";
	    public const string FIELD_REPLY_SAGEPAY_TX_ID			= "VPSTxId";			
	    /// <summary>
	    /// Although named for replies, Vendor and VendorTxCode back the MerchantID and
	    /// MerchantReference properties on every message.
	    /// </summary>
	    public const string FIELD_REPLY_MERCHANT_ID			    = "Vendor";			
	    public const string FIELD_REPLY_MERCHANT_REFERENCE		= "VendorTxCode";
	    public const string FIELD_PROCESS_SUBSCRIPTION_AUTH	    = "processSubscriptionAuthorisation";
	    public const string FIELD_SUBSCRIPTION_ID				= "recurringSubscriptionInfo_subscriptionID";
	    public const string FIELD_REQUEST_COMMENTS				= "comments";
	    public const string FIELD_REQUEST_XML_MESSAGE			= "XML";
	    
	    // XML message structure ...
	    public const string XML_FIELD_OUTER_NODE				= "vspaccess";
	    public const string XML_FIELD_REQ_COMMAND				= "command";
	    public const string XML_FIELD_REQ_VENDOR				= "vendor";
	    public const string XML_FIELD_REQ_USER			        = "user";
	    public const string XML_FIELD_REQ_SIG				    = "signature";
	    public const string XML_FIELD_REQ_PASS				    = "password";
	    public const string XML_FIELD_REP_ERRCODE				= "errorcode";
	    public const string XML_FIELD_REP_ERROR				    = "error";
	    public const string XML_FIELD_REP_TIME					= "timestamp";
	    public const string XML_ERR_CODE_SUCCESS				= "0000";

        // For XML, they are of course different :-/
        public const string XML_FIELD_SAGEPAY_TX_ID             = "vpstxid";
        public const string XML_FIELD_SAGEPAY_VEND_TX_CODE      = "vendortxcode";
    }
}
