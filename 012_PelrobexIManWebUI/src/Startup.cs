/*
 * Configures the OWIN pipeline. Each request gets an Autofac lifetime scope from the application
 * container, and only in production are OpenIddict token validation, resolved from that container,
 * and authorization added.
 */
using Microsoft.Owin;
using Microsoft.Owin.Extensions;
using Microsoft.Owin.Security.Authorization.Infrastructure;
using Owin;
using Autofac;
using Autofac.Integration.WebApi;
using Autofac.Integration.Owin;
using System.Net.Http;
using System.Web.Http;

namespace Pelrobex.IManWebUI
{
    public class Startup
    {
        public void Configuration(IAppBuilder app)
        {
            app.UseAutofacLifetimeScopeInjector(Global._containerProvider.ApplicationContainer);

            // UseStageMarker makes the middleware registered before it run at the IIS Authenticate
            // stage.
            if (new WebHostEnvironment().IsProduction())
            {
                app.UseMiddlewareFromContainer<OpenIddict.Validation.Owin.OpenIddictValidationOwinMiddleware>();
                app.UseAuthorization();
                app.UseStageMarker(PipelineStage.Authenticate);
            }
        }
    }
}
