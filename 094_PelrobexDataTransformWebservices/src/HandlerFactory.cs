/*
 * Wires up the set of request handler factories and defines the bottom handlers of the execute and
 * paging chains. Create builds the concrete, error, trace, throttle, retry and authorisation
 * factories, giving the last one its OAuth 2.0 dependencies, and HandlerFactoryFactory exposes
 * them as a list. ConcreteHandler sends the request and turns a WebException into a
 * WebserviceException, the type ErrorHandler formats. ConcretePageHandler fetches exactly one page
 * and reports the end of the request.
 */
using System.Collections.Generic;
using System.Net;
using Pelrobex.Data.Model.WebBehaviours;
using Pelrobex.Utils;
using Pelrobex.Utils.Net;
using MediatR;
using Pelrobex.Data.Transform.Webservices.OAuth2;
using Pelrobex.Utils.Services;

namespace Pelrobex.Data.Transform.Webservices
{
    public class HandlerFactoryFactory
    {
        public static HandlerFactoryFactory Create(IMediator mediator,
                                                   ITransformAuditController transformAuditController,
                                                   ConfigurationServices configurationServices)
        {
            var traceHandlerFactory = new TraceHandlerFactory(transformAuditController);
            // Each consumer gets its own ConnectorAuthRequestUrlProvider instance, and the
            // requester receives null as its second argument.
            var authorisationFactory = new AuthorisationFactory(
                new OAuth2HandlerFactory(
                    new ConnectorAuthRequester(
                        new ConnectorAuthRequestUrlProvider(),
                        null,
                        configurationServices),
                    mediator,
                    configurationServices,
                    transformAuditController,
                    new ConnectorAuthRequestUrlProvider()),
                mediator,
                new ConnectorAuthRequestUrlProvider());
            return new HandlerFactoryFactory(new ConcreteHandlerFactory(),
                                             new ErrorHandlerFactory(),
                                             traceHandlerFactory,
                                             new ThrottleFactory(),
                                             new RetryHandlerFactory(),
                                             authorisationFactory);
        }

        public HandlerFactoryFactory(ConcreteHandlerFactory concreteFactory,
                                     ErrorHandlerFactory errorFactory,
                                     TraceHandlerFactory traceFactory,
                                     ThrottleFactory throttleFactory,
                                     RetryHandlerFactory retryFactory,
                                     AuthorisationFactory authorisationFactory)
        {
            // Callers reading Factories see the factories in exactly this sequence.
            Factories = new List<IRequestHandlerFactory>
                        {
                            concreteFactory,
                            errorFactory,
                            traceFactory,
                            throttleFactory,
                            retryFactory,
                            authorisationFactory
                        };
        }

        public List<IRequestHandlerFactory> Factories { get; }
    }

    /// <summary>
    /// Last link of the execute chain; it never calls NextHandler.
    /// </summary>
    internal class ConcreteHandler : IHttpExecuteHandler
    {
        public IHttpExecuteHandler NextHandler { get; set; }

        public IResponse<W> OnRequest<R, W>(ResettableHttpRequest<R, W> request, string transformId = null)
        {
            try
            {
                // Only WebException is wrapped; the wrapped form is what ErrorHandler catches and
                // rewrites.
                return request.GetResponse();
            }
            catch (WebException ex)
            {
                throw new WebserviceException<W>(ex);
            }
        }
    }

    public class ConcreteHandlerFactory : IRequestHandlerFactory
    {
        /// <summary>
        /// One static instance is shared by every behaviour. The handler holds no per-request state
        /// and never reads NextHandler, so sharing it is harmless.
        /// </summary>
        private static IHttpExecuteHandler _handler = new ConcreteHandler();
        public IHttpExecuteHandler GetHandler(WebBehaviourDto wsBehaviour)
        {
            return _handler;
        }
    }

    /// <summary>
    /// Innermost pager. It calls the page delegate once and always sets endOfRequest, leaving outer
    /// pagers to decide whether another page follows.
    /// </summary>
    internal class ConcretePageHandler : IPagingHandler
    {
        public IPagingHandler NextHandler { get; set; }

        public void Initialise(PagingSettings pagingSettings, WebBehaviourDto webserviceBehaviour)
        {
        }

        public bool DeferEOFToReader => false;

        public IResponse<T> PageRequest<T>(ref string requestUri, ref string body, ref bool endOfRequest,
            Dictionary<string, string> headers, PageRequestHandler<T> pageHandler)
        {
            endOfRequest = true;
            return pageHandler(requestUri, body, headers);
        }
    }
}
