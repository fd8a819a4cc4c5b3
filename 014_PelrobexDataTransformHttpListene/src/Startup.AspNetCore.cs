using Autofac;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Pelrobex.Authorization.OpenIdDict.APISupport;
using Pelrobex.Data.Transform.HttpListener.Authentication;
using Pelrobex.Data.Transform.HttpListener.Authentication.Basic;
using Pelrobex.Data.Transform.HttpListener.Authentication.Bearer;
using Pelrobex.Data.Transform.HttpListener.Authorization;
using Pelrobex.Data.Transform.HttpListener.Interchange.Control;
using Pelrobex.Data.Transform.HttpListener.Middleware;
using Pelrobex.Data.Transform.HttpListener.Routing;
using Pelrobex.Data.Transform.HttpListener.Services;
using Pelrobex.Data.Transform.HttpListener.Throttling;
using Pelrobex.Data.Transform.IOC;
using Prometheus;

namespace Pelrobex.Data.Transform.HttpListener
{
    /// <summary>
    /// The ASP.NET Core start of the listener: every endpoint stored in HTTPLISTENERENDPOINTS is a
    /// route that runs its job, behind the correlation id, licence limit, throttling and the
    /// listener's Basic/Bearer authentication.
    /// </summary>
    public class Startup
    {
        private const string HTTP_LISTENER_CLIENT_ID = "httpListener_server";

        private readonly IWebHostEnvironment _environment;
        private readonly IConfiguration _configuration;

        public Startup(IWebHostEnvironment environment, IConfiguration configuration)
        {
            _environment = environment;
            _configuration = configuration;
        }

        public void ConfigureServices(IServiceCollection services)
        {
            // Any environment other than Development validates bearer tokens against the
            // authorization service; Development takes Basic credentials only.
            bool bearerEnabled = !_environment.IsDevelopment();

            if (bearerEnabled)
            {
                var applicationSetting = OpenIdDictApplicationGenerator.GetApplicationSettingByClientId(HTTP_LISTENER_CLIENT_ID, false, null);

                services.AddOpenIddict()
                    .AddValidation(options =>
                    {
                        options.SetIssuer(applicationSetting.Issuer);
                        options.AddAudiences(applicationSetting.Audiences);
                        options.UseIntrospection()
                            .SetClientId(applicationSetting.ClientId)
                            .SetClientSecret(applicationSetting.ClientSecret);
                        options.UseSystemNetHttp();
                        options.UseAspNetCore();
                    });
            }

            services.AddAuthentication(ListenerAuthenticationSchemes.POLICY_SCHEME)
                .AddPolicyScheme(ListenerAuthenticationSchemes.POLICY_SCHEME, ListenerAuthenticationSchemes.POLICY_SCHEME,
                    options => options.ForwardDefaultSelector = context => ListenerSchemeSelector.SelectScheme(context, bearerEnabled))
                .AddScheme<AuthenticationSchemeOptions, BasicAuthenticationHandler>(ListenerAuthenticationSchemes.BASIC_SCHEME, null)
                .AddScheme<AuthenticationSchemeOptions, ListenerBearerAuthenticationHandler>(ListenerAuthenticationSchemes.BEARER_SCHEME, null)
                .AddScheme<AuthenticationSchemeOptions, ListenerUnauthenticatedHandler>(ListenerAuthenticationSchemes.UNAUTHENTICATED_SCHEME, null);

            // Every route without an authorization rule of its own, the listener endpoints
            // included, is decided by the listener endpoint requirement.
            services.AddAuthorization(options => options.FallbackPolicy =
                new AuthorizationPolicyBuilder(ListenerAuthenticationSchemes.POLICY_SCHEME).AddRequirements(new ListenerEndpointRequirement()).Build());
            services.AddSingleton<IAuthorizationHandler, ListenerEndpointAuthorizationHandler>();

            services.AddSingleton<MatcherPolicy, ListenerHttpMethodMatcherPolicy>();
            services.AddHostedService<EndpointCacheInitialiser>();
            services.AddHostedService(provider => provider.GetRequiredService<ControlQueueReceiver>());
        }

        public void ConfigureContainer(ContainerBuilder builder)
        {
            builder.RegisterModule(new AutofacBusinessModule(_configuration));
        }

        public void Configure(IApplicationBuilder app, ILicenseService licenseService)
        {
            app.UseRouting();
            app.UseMiddleware<CorrelationIdMiddleware>();

            // The request limit applies only when the licence is not activated at startup;
            // activation later does not remove it.
            if (!licenseService.IsActivated)
            {
                app.UseMiddleware<LicenseMiddleware>();
            }

            app.UseMiddleware<ListenerThrottlingMiddleware>();
            app.UseAuthentication();
            app.UseAuthorization();

            app.UseEndpoints(endpoints =>
            {
                endpoints.DataSources.Add(endpoints.ServiceProvider.GetRequiredService<HttpListenerEndpointDataSource>());
                // Metrics are served at /metrics in every environment, outside the listener pipeline.
                endpoints.MapMetrics("/metrics").WithMetadata(new ListenerPipelineExemptMetadata()).AllowAnonymous();
            });
        }
    }
}
