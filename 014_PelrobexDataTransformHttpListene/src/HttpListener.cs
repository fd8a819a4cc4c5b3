/*
 * Runs the ASP.NET start-up sequence. Outside Development it first registers OpenIddict token
 * validation by introspection, and the client secret comes from an encrypted JSON dictionary. It
 * then builds the Autofac container and configures NLog. After that it resolves the services that
 * WebApiConfig and ThrottlingConfig need, from a short-lived scope, and registers the control
 * command handling. The container must exist before the Configure callback runs, because
 * WebApiConfig also resolves from it.
 */
using System;
using System.Web;
using System.Web.Http;
using Autofac;
using Autofac.Extensions.DependencyInjection;
using Autofac.Integration.Owin;
using Autofac.Integration.WebApi;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using OpenIddict.Validation.Owin;
using Pelrobex.Authorization.OpenIdDict.Utils;
using Pelrobex.Data.Transform.HttpListener.Control;
using Pelrobex.Data.Transform.HttpListener.Interchange;
using Pelrobex.Data.Transform.HttpListener.Interchange.Control;
using Pelrobex.Data.Transform.HttpListener.Interfaces;
using Pelrobex.Data.Transform.IOC;
using Pelrobex.Utils.Cryptography;
using Pelrobex.Utils.Messaging.Model;
using Pelrobex.Utils.Services;
using Pelrobex.Utils.Windows.Implementation;
using Prometheus.Client.Owin;

namespace Pelrobex.Data.Transform.HttpListener
{
    public class HttpListener : HttpApplication
    {
        private const string ASP_NET_CORE_ENVIRONMENT = "ASPNETCORE_ENVIRONMENT";
        private const string DEV_ENV_VALUE = "Development";
        protected void Application_Start()
        {
            // Validation services are added to this collection before the container is built,
            // because Populate copies them in only at build time.
            var services = new ServiceCollection();

            if (IsProduction())
            {
                AddOpenIddictValidation(services);
            }

            // Must come before the scope below and before WebApiConfig, both of which read
            // AutofacConfig.Container.
            AutofacConfig.Initialize(GlobalConfiguration.Configuration, services);
            NLogConfig.ConfigureNLog();

            // The scope is disposed at the end of the block, but the services taken from it are
            // singletons and outlive it.
            using (var scope = AutofacConfig.Container.BeginLifetimeScope())
            {
                var licenseService = scope.Resolve<ILicenseService>();
                var listenerService = scope.Resolve<IHttpListenerEndpointService>();
                var routeCollectionService = scope.Resolve<IRouteCollectionService>();
                var configurationService = scope.Resolve<ConfigurationServices>();
                var messageSystem = scope.Resolve<IMessageSystem>();

                // Web API registration comes before throttling, so the throttling handler lands
                // after the timeout, correlation and license handlers in the message pipeline.
                GlobalConfiguration.Configure((HttpConfiguration configuration) =>
                {
                    WebApiConfig.Register(configuration, listenerService, routeCollectionService, licenseService);
                    ThrottlingConfig.Register(configuration, listenerService, licenseService, configurationService);
                });

                // A single instance that was already resolved and started when the container was
                // built, so no second receiver is created.
                var queue = scope.Resolve<ControlQueueReceiver>();
                ControlCommandConfig.Register(queue);
            }
        }

        private static bool IsProduction()
        {
            // Anything other than exactly "Development" counts as production, including an unset
            // variable (null != "Development" gives true).
            return Environment.GetEnvironmentVariable(ASP_NET_CORE_ENVIRONMENT) != DEV_ENV_VALUE;
        }

        private static void AddOpenIddictValidation(IServiceCollection services)
        {
            string clientSecret = GetHttpListenerClientSecret();
            var urlBuilder = new ServiceUrlBuilder(new CertificateServiceFactory(new WindowsConfigurationProvider()));
            string issuer = urlBuilder.AuthorizationServiceUrl;

            // Tokens must come from the authorization service URL and name httpListener_server as
            // audience. They are checked by introspection under the same client id, and the OWIN
            // handler authenticates actively on every request.
            services.AddOpenIddict()
                .AddValidation(options =>
                {
                    options.SetIssuer(issuer);
                    options.AddAudiences("httpListener_server");
                    options.UseIntrospection()
                        .SetClientId("httpListener_server")
                        .SetClientSecret(clientSecret);
                    options.UseSystemNetHttp();
                    options.UseOwin()
                        .UseActiveAuthentication();
                });
        }

        /// <summary>
        /// Expects a JSON object mapping client ids to secrets. It throws InvalidOperationException
        /// when the JSON is empty, deserializes to null, lacks the httpListener_server key, or
        /// holds an empty value for it.
        /// </summary>
        private static string GetHttpListenerClientSecret()
        {
            IEncryptProvider encryptProvider = new WindowsEncryptProvider();
            var clientSecretsJson = encryptProvider.GetClientSecret();

            if (string.IsNullOrEmpty(clientSecretsJson))
            {
                throw new InvalidOperationException("No client secrets available from WindowsEncryptProvider.");
            }

            var clientSecretsDictionary = JsonConvert.DeserializeObject<System.Collections.Generic.Dictionary<string, string>>(clientSecretsJson);
            if (clientSecretsDictionary == null || !clientSecretsDictionary.TryGetValue("httpListener_server", out var listenerSecret) || string.IsNullOrEmpty(listenerSecret))
            {
                throw new InvalidOperationException("Client secret for 'httpListener_server' not found in the encrypted client-secret dictionary.");
            }

            return listenerSecret;
        }
    }
}
