using System.ServiceModel;

/// <summary>
/// The service contract and request wrapper of the generated client in TransactionProcessorClient.cs: one
/// operation that sends a request message and returns the reply message.
/// </summary>
[ServiceContract(Namespace = "urn:schemas-cybersource-com:transaction-data:TransactionProcessor")]
public interface ITransactionProcessor
{
	[OperationContract(Action = "runTransaction")]
	[XmlSerializerFormat(SupportFaults = true)]
	outputMessageOut runTransaction(inputMessageIn request);
}

[MessageContract(IsWrapped = false)]
public class inputMessageIn
{
	[MessageBodyMember(Namespace = "urn:schemas-cybersource-com:transaction-data-1.53", Order = 0)]
	public RequestMessage requestMessage;
}
