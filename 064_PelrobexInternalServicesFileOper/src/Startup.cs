/*
 * Sets up the web pipeline, the services and the Autofac container for the file operations API.
 * Authentication is on unless the service runs in Development without the app-host test flag. When
 * it is on, ConfigureServices registers OpenIddict token validation by introspection and
 * permission policies, and Configure adds authentication, authorisation and a required
 * authorisation on every controller. When it is off, controllers are mapped open and the routing
 * check for security metadata is turned off. ConfigureContainer hands the configuration to
 * AutofacBusinessModule.
 */
using Autofac;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Options;
using Pelrobex.Authorization.OpenIdDict.APISupport;
using Pelrobex.Authorization.OpenIdDict.Utils;
using Pelrobex.InternalServices.Authorisation.AuthPermisssionExtensions;
using Pelrobex.InternalServices.Client;
using Pelrobex.InternalServices.ClientCore;
using Pelrobex.Tenancy.Providers;
using Pelrobex.Utils;
using System;
using System.Net.Http;

namespace Pelrobex.InternalServices.FileOperations
{
    public class Startup
    {
        private readonly IWebHostEnvironment _currentEnvironment;
        private readonly IConfiguration _configuration;

        public Startup(IWebHostEnvironment env, IConfiguration configuration)
        {
            _currentEnvironment = env;
            _configuration = configuration;
        }

        public void Configure(IApplicationBuilder app)
        {
            if (_currentEnvironment.IsDevelopment())
            {
                app.UseDeveloperExceptionPage();
            }
            else
            {
                // Outside Development, unhandled exceptions are re-executed against the /error
                // path.
                app.UseExceptionHandler("/error");
            }

            // Routing must come before the authentication and authorisation middleware added
            // below, so they run after an endpoint is selected and before it executes.
            app.UseRouting();
            app.UseImanSwagger(_currentEnvironment);
            app.UseHttpsRedirection();

            var isTest = bool.TryParse(_configuration[UtilsRsrc.AppHostTest], out bool result);
            // Reads the same two conditions as ConfigureServices, so the authentication middleware
            // is added only when its services were registered, and the other way round.
            if (!_currentEnvironment.IsDevelopment() || (isTest && result))
            {
                app.UseAuthentication();
                app.UseAuthorization();
                app.UseEndpoints(builder => { builder.MapControllers().RequireAuthorization(); });
            }
            else
            {
                app.UseEndpoints(builder => { builder.MapControllers(); });
            }
        }

        public void ConfigureContainer(ContainerBuilder builder)
        {
            builder.RegisterModule(new AutofacBusinessModule(_configuration));
        }

        public void ConfigureServices(IServiceCollection services)
        {
            var isTest = bool.TryParse(_configuration[UtilsRsrc.AppHostTest], out bool result) && result;

            // The Open IDDict stuff
            if (!_currentEnvironment.IsDevelopment() || isTest)
            {
                // Looks up the issuer, audiences and introspection credentials for the
                // fileOperations_server client; the app-host connection string and test flag are
                // passed along.
                var applicationSetting = OpenIdDictApplicationGenerator.GetApplicationSettingByClientId("fileOperations_server", isTest, _configuration[UtilsRsrc.AppHostConnectionString]);

                services.AddOpenIddict()
                    .AddValidation(options =>
                    {
                        options.SetIssuer(applicationSetting.Issuer);
                        options.AddAudiences(applicationSetting.Audiences);

                        // Tokens are checked by calling the issuer's introspection endpoint with
                        // this service's own client id and secret.
                        options.UseIntrospection()
                            .SetClientId(applicationSetting.ClientId)
                            .SetClientSecret(applicationSetting.ClientSecret);

                        options.UseSystemNetHttp();
                        options.UseAspNetCore();
                    });

                services.AddAuthentication(options =>
                {
                    // Makes the OpenIddict validation handler the scheme used for authenticating
                    // and challenging requests.
                    options.DefaultScheme = "OpenIddict.Validation.AspNetCore";
                });

                services.AddAuthorization(options =>
                {
                    PermissionsToPolicies.AddAuthPermissionToPolicy(options);
                });
            }
            else
            {
                services.Configure<Microsoft.AspNetCore.Routing.RouteOptions>(options =>
                {
                    // Without authorisation middleware, endpoint routing would throw for endpoints
                    // that carry authorisation metadata; this turns that check off.
                    options.SuppressCheckForUnhandledSecurityMetadata = true;
                });
            }

            services.AddHttpClient(Options.DefaultName)
                .ConfigureHttpClient((sp, http) =>
                {
                    // Outgoing calls through the default client give up after 30 seconds.
                    http.Timeout = TimeSpan.FromSeconds(30);
                    http.DefaultRequestHeaders.Add("Access-Control-Allow-Headers", "Origin, X-Requested-With, Content-Type, Accept");
                    http.DefaultRequestHeaders.Add("Access-Control-Allow-Origin", "*");
                    http.DefaultRequestHeaders.Add("Access-Control-Allow-Methods", "OPTIONS,POST,GET");
                });
            services.AddHttpContextAccessor();
            services.AddTransient<IClientAuthenticationHeaderProvider>(c =>
            {
                // Needs an active request: outside one, HttpContext is null and reading Request
                // throws.
                return new HttpContextUserAuthorizationProvider(c.GetService<IHttpContextAccessor>().HttpContext.Request);
            });
            services.AddTransient<ApiClient>();
            services.AddMultitenantStrategy();
            // Serves each request's services from the tenant's scope in the multitenant container
            // built in Program.
            services.AddAutofacMultitenantRequestServices();

            services.AddOptions();

            services.AddControllers(options =>
            {
                options.AddCommaSeparatedArrayModelBinderProvider();
            });

            services.AddImanSwagger("IMan File Operations Service API");
        }
    }
}
