// Built on net10 only. The .NET WCF client packages left out ClientBase's constructors that read an endpoint from
// the application's configuration file; the generated clients (SageCRMSOAPService72/Reference.DeleteMetadataMessagesAndClient.cs,
// SageCRMSOAPService/SageCRM.Service.cs) still declare them. This puts WCF's ClientBase back under its own name
// with those constructors, which refuse as WCF's parameterless one does off .NET Framework; the connector builds
// its client from a binding and an address (SOAPLogon).
extern alias wcf;

namespace System.ServiceModel
{
    public abstract class ClientBase<TChannel> : wcf::System.ServiceModel.ClientBase<TChannel> where TChannel : class
    {
        protected ClientBase()
        {
        }

        protected ClientBase(string endpointConfigurationName) : this()
        {
        }

        protected ClientBase(string endpointConfigurationName, string remoteAddress) : this()
        {
        }

        protected ClientBase(string endpointConfigurationName, EndpointAddress remoteAddress) : this()
        {
        }

        protected ClientBase(Channels.Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }
    }
}
