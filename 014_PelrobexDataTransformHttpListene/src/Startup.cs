/*
 * Sets up the OWIN pipeline. Outside Development it first injects the Autofac lifetime scope from
 * AutofacConfig.Container and runs the OpenIddict validation middleware resolved from it, so that
 * container must already be built. The Prometheus metrics endpoint at /metrics is served in every
 * environment.
 */
using System;
using System.Net.Http.Headers;
using System.Security.Cryptography.X509Certificates;
using Autofac.Integration.Owin;
using Microsoft.Extensions.DependencyInjection;
using OpenIddict.Abstractions;
using OpenIddict.Validation;
using OpenIddict.Validation.Owin;
using Owin;
using Prometheus.Client;
using Prometheus.Client.Owin;
using Pelrobex.Authorization.OpenIdDict.Utils;
using Pelrobex.Data.Transform.HttpListener.Control;
using Pelrobex.Data.Transform.HttpListener.Transform;
using Pelrobex.Utils.Cryptography;
using Pelrobex.Utils.Model;
using Pelrobex.Utils.Windows.Implementation;
using Autofac;

namespace Pelrobex.Data.Transform.HttpListener
{
    public class Startup
    {
        private const string ASP_NET_CORE_ENVIRONMENT = "ASPNETCORE_ENVIRONMENT";
        private const string DEV_ENV_VALUE = "Development";
        public void Configuration(IAppBuilder appBuilder)
        {
            if (IsProduction())
            {
                // The scope injector has to come before the middleware resolved from the
                // container, which depends on the per-request scope it creates.
                appBuilder.UseAutofacLifetimeScopeInjector(AutofacConfig.Container);
                appBuilder.UseMiddlewareFromContainer<OpenIddict.Validation.Owin.OpenIddictValidationOwinMiddleware>();
            }
            appBuilder.UsePrometheusServer(q =>
            {
                q.MapPath = "/metrics";
            });
        }

        private static bool IsProduction()
        {
            // Any value other than "Development", including none, enables token validation.
            return Environment.GetEnvironmentVariable(ASP_NET_CORE_ENVIRONMENT) != DEV_ENV_VALUE;
        }
    }

}
