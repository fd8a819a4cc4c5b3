using System;
using System.ServiceModel;
using System.ServiceModel.Activation;

namespace Pelrobex.IManWebUI
{
    /// <summary>
    /// Specialised service host factory for JSON web services
    /// </summary>
    public class JsonServiceFactory : WebServiceHostFactory
    {
        #region Methods

        /// <summary>
        /// Create the service host
        /// </summary>
        /// <param name="serviceType">The type of service</param>
        /// <param name="baseAddresses">The base addresses</param>
        /// <returns>Returns the service host</returns>
        protected override ServiceHost CreateServiceHost(Type serviceType, Uri[] baseAddresses)
        {
            // A plain ServiceHost is used, so it gets no automatic endpoints and
            // AddEndPointsToService must add them.
            ServiceHost host = new ServiceHost(serviceType, baseAddresses);
            AddEndPointsToService(baseAddresses, host, serviceType);
            return host;
        }

        #endregion

        #region Private methods


        /// <summary>
        /// Add the service endpoint to the service host
        /// </summary>
        /// <param name="baseAddresses">The base addresses</param>
        /// <param name="serviceHost">The service host</param>
        /// <param name="iFaceType"></param>
        private static void AddEndPointsToService(Uri[] baseAddresses, ServiceHost serviceHost, Type iFaceType)
        {
            // One endpoint is added per base address at the empty relative address. An https base
            // gets transport security, and anything else gets plain HTTP.
            for (int i = 0; i < baseAddresses.Length; i++)
            {
                var endPoint = serviceHost.AddServiceEndpoint(iFaceType, GetBinding(baseAddresses[i]), string.Empty);
                // Each endpoint uses JsonWebHttpWebBehaviour, so faults go through
                // JsonServiceErrorHandler.
                endPoint.Behaviors.Add(new JsonWebHttpWebBehaviour());
            }
        }

        /// <summary>
        /// Get the Http or HTTPS binding based on the endpoint
        /// </summary>
        /// <param name="baseAddress">The base address</param>
        /// <returns>Returns the Http or HTTPS binding</returns>
        private static WebHttpBinding GetBinding(Uri baseAddress)
        {
            if (baseAddress.Scheme == "https")
                return new WebHttpBinding(WebHttpSecurityMode.Transport);
            else
                return new WebHttpBinding();
        }

        #endregion

    }
}
