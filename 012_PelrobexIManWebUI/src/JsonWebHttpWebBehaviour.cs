using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace Pelrobex.IManWebUI
{
    /// <summary>
    /// Specialised JSON web HTTP behaviour
    /// </summary>
    public class JsonWebHttpWebBehaviour : WebHttpBehavior
    {

        #region Methods

        /// <summary>
        /// Add a specialised service error handler
        /// </summary>
        /// <param name="endpoint">The service endpoint</param>
        /// <param name="endpointDispatcher">The endpoint dispatcher</param>
        protected override void AddServerErrorHandlers(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {

            // The count is taken before the base call so the handler the base adds at that index
            // can be removed and replaced with JsonServiceErrorHandler.
            int index = endpointDispatcher.ChannelDispatcher.ErrorHandlers.Count;
            base.AddServerErrorHandlers(endpoint, endpointDispatcher);
            endpointDispatcher.ChannelDispatcher.ErrorHandlers.RemoveAt(index);
            endpointDispatcher.ChannelDispatcher.ErrorHandlers.Add(new JsonServiceErrorHandler());
        }

        #endregion

    }
}
