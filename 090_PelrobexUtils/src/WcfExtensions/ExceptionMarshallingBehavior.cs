using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
#if NETFRAMEWORK
using System.Collections.ObjectModel;
using System.ServiceModel;
#endif

namespace Pelrobex.Utils.WcfExtensions
{
    /// <summary>
    /// Carries a service's exceptions to its clients: on a data service host every channel dispatcher sends the
    /// exception's detail in the fault, which a client receives as FaultException&lt;ExceptionDetail&gt;. Added to a
    /// client endpoint it changes nothing, so both ends can name the same behaviour.
    /// </summary>
    public class ExceptionMarshallingBehavior : IEndpointBehavior
#if NETFRAMEWORK
        , IServiceBehavior
#endif
    {
        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
        }

        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
#if NETFRAMEWORK
            endpointDispatcher.ChannelDispatcher.IncludeExceptionDetailInFaults = true;
#endif
        }

        public void Validate(ServiceEndpoint endpoint)
        {
        }

#if NETFRAMEWORK
        public void AddBindingParameters(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase,
            Collection<ServiceEndpoint> endpoints, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
            foreach (ChannelDispatcherBase dispatcher in serviceHostBase.ChannelDispatchers)
            {
                ((ChannelDispatcher)dispatcher).IncludeExceptionDetailInFaults = true;
            }
        }

        public void Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
        }
#endif
    }
}
