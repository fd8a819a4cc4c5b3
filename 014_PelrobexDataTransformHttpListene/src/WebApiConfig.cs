/*
 * Configures Web API: JSON formatting, the global authentication filter and message handlers,
 * attribute routes, and routes for each configured endpoint. It reads AutofacConfig.Container
 * directly, so the container must be built before Register is called.
 */
using System.Net.Http.Formatting;
using System.Net.Http.Headers;
using System.Web.Http;
using System.Web.Routing;

using Autofac;
using Newtonsoft.Json;

using Pelrobex.Data.Transform.HttpListener.Handlers;
using Pelrobex.Data.Transform.HttpListener.Interfaces;
using Pelrobex.Data.Transform.HttpListener.Transform;
using Pelrobex.Data.Transform.IOC;
using Pelrobex.Utils.Messaging.Model;
using Pelrobex.Utils.Messaging.Windows;
using AutofacConfig = Pelrobex.Data.Transform.HttpListener.AutofacConfig;
using ThrottlingConfig = Pelrobex.Data.Transform.HttpListener.ThrottlingConfig;

namespace Pelrobex.Data.Transform.HttpListener
{
    public static class WebApiConfig
    {
        public static void Register(HttpConfiguration configuration, IHttpListenerEndpointService listenerService, IRouteCollectionService routeCollectionService, ILicenseService licenseService)
        {
            SetJsonFormatters(configuration);
            SetHandlersAndFilters(configuration, listenerService, licenseService);

            configuration.MapHttpAttributeRoutes();
            routeCollectionService.AddRoutes(RouteTable.Routes, listenerService.Endpoints);
        }

        private static void SetJsonFormatters(HttpConfiguration configuration)
        {
            var formatter = configuration.Formatters.JsonFormatter;
            // Lets the JSON formatter answer requests that accept text/html, such as browser
            // requests.
            formatter.SupportedMediaTypes.Add(new MediaTypeHeaderValue("text/html"));
            // Cyclic object references are skipped during serialization instead of raising an
            // error.
            formatter.SerializerSettings.ReferenceLoopHandling = ReferenceLoopHandling.Ignore;
        }

        private static void SetHandlersAndFilters(HttpConfiguration configuration, IHttpListenerEndpointService listenerService, ILicenseService licenseService) 
        {
            // A singleton resolved from the root container and added as a global filter, so one
            // instance serves every request.
            var authenticationFilter = AutofacConfig.Container.Resolve<Pelrobex.Data.Transform.HttpListener.Authentication.HttpListenerAuthenticationFilter>();
            configuration.Filters.Add(authenticationFilter);
            
            // Handlers run in the order added: timeout first, then correlation id, then the
            // licence check when it applies, and the throttling handler added later by
            // ThrottlingConfig comes last.
            configuration.MessageHandlers.Add(new SetRequestTimeoutHandler(listenerService));
            configuration.MessageHandlers.Add(new AddCorrelationIdToResponseHandler());

            // The licence handler is added only while the licence is not activated. The check runs
            // once at start-up, so activating later does not remove it.
            if (!licenseService.IsActivated)
                configuration.MessageHandlers.Add(new LicenseHandler());
        }
    }
}
