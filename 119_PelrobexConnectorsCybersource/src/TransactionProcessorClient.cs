using System.ServiceModel;

/// <remarks/>
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
[MessageContract(IsWrapped = false)]
public class outputMessageOut
{
	[MessageBodyMember(Namespace = "urn:schemas-cybersource-com:transaction-data-1.53", Order = 0)]
	public ReplyMessage replyMessage;

	public outputMessageOut()
	{
	}

	public outputMessageOut(ReplyMessage replyMessage)
	{
		this.replyMessage = replyMessage;
	}
}

/// <remarks/>
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
public class TransactionProcessorClient : System.ServiceModel.ClientBase<ITransactionProcessor>, ITransactionProcessor
{
	/// <remarks/>
	public TransactionProcessorClient()
	{
	}

	/// <remarks/>
	public TransactionProcessorClient(string endpointConfigurationName) :
			base(endpointConfigurationName)
	{
	}

	/// <remarks/>
	public TransactionProcessorClient(string endpointConfigurationName, string remoteAddress) :
			base(endpointConfigurationName, remoteAddress)
	{
	}

	/// <remarks/>
	public TransactionProcessorClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) :
			base(endpointConfigurationName, remoteAddress)
	{
	}

	/// <remarks/>
	public TransactionProcessorClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) :
			base(binding, remoteAddress)
	{
	}

	/// <remarks/>
	[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
	outputMessageOut ITransactionProcessor.runTransaction(inputMessageIn request)
	{
		return base.Channel.runTransaction(request);
	}

	/// <remarks/>
	public ReplyMessage runTransaction(RequestMessage requestMessage)
	{
		inputMessageIn inValue = new inputMessageIn();
		inValue.requestMessage = requestMessage;
		outputMessageOut retVal = ((ITransactionProcessor)(this)).runTransaction(inValue);
		return retVal.replyMessage;
	}
}
