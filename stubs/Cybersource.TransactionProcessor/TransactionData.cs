// Stand-in for the payment gateway's SOAP data types (the transaction-data schema that the generated
// client of 119 sends and receives). Plain data holders: only the members the connector names or the
// connector metadata maps fields onto.

/// <summary>The request: one or more services to run, with the data they need.</summary>
public class RequestMessage
{
	public string merchantID { get; set; }
	public string merchantReferenceCode { get; set; }
	public string clientLibrary { get; set; }
	public string clientLibraryVersion { get; set; }
	public string clientEnvironment { get; set; }
	public string orderRequestToken { get; set; }
	public string linkToRequest { get; set; }
	public BillTo billTo { get; set; }
	public ShipTo shipTo { get; set; }
	public Card card { get; set; }
	public PurchaseTotals purchaseTotals { get; set; }
	public RecurringSubscriptionInfo recurringSubscriptionInfo { get; set; }
	public Subscription subscription { get; set; }
	public BusinessRules businessRules { get; set; }
	public MerchantSecureData merchantSecureData { get; set; }
	public MerchantDefinedData merchantDefinedData { get; set; }
	public Item[] item { get; set; }
	public CCAuthService ccAuthService { get; set; }
	public CCCaptureService ccCaptureService { get; set; }
	public VoidService voidService { get; set; }
	public PaySubscriptionCreateService paySubscriptionCreateService { get; set; }
}

/// <summary>The reply: the decision, its reason code and one reply per service run.</summary>
public class ReplyMessage
{
	public string merchantReferenceCode { get; set; }
	public string requestID { get; set; }
	public string decision { get; set; }
	public string reasonCode { get; set; }
	public string[] missingField { get; set; }
	public string[] invalidField { get; set; }
	public string requestToken { get; set; }
	public CCAuthReply ccAuthReply { get; set; }
	public CCCaptureReply ccCaptureReply { get; set; }
	public VoidReply voidReply { get; set; }
	public PaySubscriptionCreateReply paySubscriptionCreateReply { get; set; }
}

public class BillTo
{
	public string firstName { get; set; }
	public string lastName { get; set; }
	public string street1 { get; set; }
	public string city { get; set; }
	public string state { get; set; }
	public string postalCode { get; set; }
	public string country { get; set; }
	public string email { get; set; }
}

public class ShipTo
{
	public string firstName { get; set; }
	public string lastName { get; set; }
	public string street1 { get; set; }
	public string city { get; set; }
	public string postalCode { get; set; }
	public string country { get; set; }
}

public class Card
{
	public string accountNumber { get; set; }
	public string expirationMonth { get; set; }
	public string expirationYear { get; set; }
	public string cvNumber { get; set; }
	public string cardType { get; set; }
}

public class PurchaseTotals
{
	public string currency { get; set; }
	public string grandTotalAmount { get; set; }
}

public class RecurringSubscriptionInfo
{
	public string subscriptionID { get; set; }
	public string frequency { get; set; }
	public string amount { get; set; }
	public string startDate { get; set; }
}

public class Subscription
{
	public string title { get; set; }
	public string paymentMethod { get; set; }
}

public class BusinessRules
{
	public string ignoreAVSResult { get; set; }
	public string ignoreCVResult { get; set; }
}

public class MerchantSecureData
{
	public string field1 { get; set; }
}

public class MerchantDefinedData
{
	public string field1 { get; set; }
}

public class Item
{
	public string id { get; set; }
	public string unitPrice { get; set; }
	public string quantity { get; set; }
	public string productName { get; set; }
}

public class CCAuthService
{
	public string run { get; set; }
}

public class CCCaptureService
{
	public string run { get; set; }
	public string authRequestID { get; set; }
}

public class VoidService
{
	public string run { get; set; }
	public string voidRequestID { get; set; }
}

public class PaySubscriptionCreateService
{
	public string run { get; set; }
}

public class CCAuthReply
{
	public string reasonCode { get; set; }
	public string amount { get; set; }
	public string authorizationCode { get; set; }
}

public class CCCaptureReply
{
	public string reasonCode { get; set; }
	public string amount { get; set; }
}

public class VoidReply
{
	public string reasonCode { get; set; }
	public string amount { get; set; }
}

public class PaySubscriptionCreateReply
{
	public string reasonCode { get; set; }
	public string subscriptionID { get; set; }
}
