using System;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Autofac;
using Pelrobex.Utils.Cryptography;
using Pelrobex.Utils.Windows.Implementation;
using Pelrobex.Utils;
using Pelrobex.InternalServices.OAuthBff.Client;
using Pelrobex.Tenancy.Providers;
using Autofac.Core;
using System.Reflection.PortableExecutable;
using Microsoft.AspNetCore.HttpsPolicy;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Http;
using System.Net.Http;
using Microsoft.AspNetCore.Authorization;
using static OpenIddict.Abstractions.OpenIddictConstants;
using Pelrobex.Authorization.OpenIdDict.Utils;
using Pelrobex.Authorization.OpenIdDict.APISupport;
using Newtonsoft.Json.Converters;
using Microsoft.AspNetCore.Cors.Infrastructure;
using Microsoft.AspNetCore.Cors;
using Pelrobex.InternalServices.Authorisation.AuthPermisssionExtensions;
using Pelrobex.Log;
using Microsoft.AspNetCore.Diagnostics;
using Microsoft.Extensions.Hosting.Internal;
using Pelrobex.Log.Model;
using Microsoft.AspNetCore.ResponseCompression;
using System.Net.Http.Headers;

namespace Pelrobex.InternalServices.EntityCheck
{
    /// <summary>
    /// Class Startup.
    /// </summary>
    public class Startup
    {
        /// <summary>
        /// Gets the current environment.
        /// </summary>
        /// <value>The current environment.</value>
        private IWebHostEnvironment _currentEnvironment { get; set; }

        /// <summary>
        /// Gets the configuration.
        /// </summary>
        /// <value>The configuration.</value>
        public IConfiguration _configuration { get; }


        /// <summary>
        /// Initializes a new instance of the <see cref="Startup"/> class.
        /// </summary>
        /// <param name="env">The env.</param>
        /// <param name="Configuration">The configuration.</param>
        public Startup(IWebHostEnvironment env, IConfiguration Configuration)
        {
            _currentEnvironment = env;
            _configuration = Configuration;

        }

        /// <summary>
        /// Configures the specified application.
        /// </summary>
        /// <param name="app">The application.</param>
        public void Configure(IApplicationBuilder app)
        {
            // Development shows the exception page; elsewhere failures are re-executed against the
            // /error route handled by ErrorsController.
            if (_currentEnvironment.IsDevelopment())
            {
                app.UseDeveloperExceptionPage();
            }
            else
            {
                app.UseExceptionHandler("/error");
            }

            // CORS runs before routing and authentication so preflight requests get the open
            // policy headers without a token.
            app.UseCors("Everything");
            app.UseRouting();
            app.UseHttpsRedirection();

            // Same flag as in ConfigureServices; the two checks must agree or the middleware here
            // won't match the registered authentication services.
            bool.TryParse(_configuration[UtilsRsrc.AppHostTest], out bool testmode);

            //Authentication
            if (!_currentEnvironment.IsDevelopment() || testmode) //Validate the API
            {
                app.UseAuthentication();
                app.UseAuthorization();
                app.UseEndpoints(builder => { builder.MapControllers().RequireAuthorization(); });
            }
            else
            {
                // Without authorization services, endpoint metadata checks are switched off in
                // ConfigureServices.
                app.UseEndpoints(builder => { builder.MapControllers(); });//An error is raised here if you don´t add RequireAuthorization
            }

        }

        /// <summary>
        /// Configures the container.
        /// </summary>
        /// <param name="builder">The builder.</param>
        public void ConfigureContainer(ContainerBuilder builder)
        {
            builder.RegisterModule(new AutofacBusinessModule(_configuration));
        }


        /// <summary>
        /// Configures the services.
        /// </summary>
        /// <param name="services">The services.</param>
        public void ConfigureServices(IServiceCollection services)
        {
            bool.TryParse(_configuration[UtilsRsrc.AppHostTest], out bool testmode);

            // This condition must stay identical to the one in Configure.
            if (!_currentEnvironment.IsDevelopment() || testmode) // If development NO AUTHORIZATION
            {
                //OpenIdDict configuration.
                //Fixed or not, to allow the correct operation of the server as independient service.
                OpenIdDictApplicationSetUp applicationSetting = OpenIdDictApplicationGenerator.GetApplicationSettingByClientId("entityCheck_server", testmode, _configuration[UtilsRsrc.AppHostConnectionString]);

                //Register Validation to detect and reject the access tokens. [START OpenId Validation]
                services.AddOpenIddict()
                    .AddValidation(options =>
                    {
                        // Note: the validation handler uses OpenID Connect discovery
                        // to retrieve the address of the introspection endpoint.

                        // Configure the AuthorityUri of the OpenIddictValidation validation handler.
                        options.SetIssuer(applicationSetting.Issuer);

                        // Register the Audiences of the OpenIddictValidation handler.
                        options.AddAudiences(applicationSetting.Audiences);

                        // Configure the validation handler to use introspection and register the client
                        // credentials used when communicating with the remote introspection endpoint.
                        options.UseIntrospection()
                                .SetClientId(applicationSetting.ClientId)
                                .SetClientSecret(applicationSetting.ClientSecret);

                        // Register the System.Net.Http integration.
                        options.UseSystemNetHttp();

                        // Register the ASP.NET Core host.
                        options.UseAspNetCore();
                    });


                // Default scheme name must match the one registered by the OpenIddict ASP.NET Core
                // validation host.
                services.AddAuthentication("OpenIddict.Validation.AspNetCore");
                services.AddAuthorization(options => PermissionsToPolicies.AddAuthPermissionToPolicy(options));
                //Register Validation to detect and reject the access tokens. [END OpenId Validation]
            }
            else
            {
                services.Configure<RouteOptions>(options =>
                {
                    // Needed because authorization middleware is not added in development, and
                    // endpoints carrying authorization metadata would otherwise fail at request
                    // time.
                    options.SuppressCheckForUnhandledSecurityMetadata = true;
                });
            }

            // Tenant strategy and per-tenant request services supply the scope resolved per
            // request.
            services.AddMultitenantStrategy();
            services.AddAutofacMultitenantRequestServices();

            // Resolves the configuration provider from the container when first requested, then
            // keeps the one URL provider.
            services.AddSingleton<OAuthBffUrlProvider>(c => new OAuthBffUrlProvider(new ServiceUrlBuilder(new Pelrobex.Utils.Windows.Implementation.CertificateServiceFactory(c.GetService<Pelrobex.Utils.Model.IConfigurationProvider>())).OAuthBffServiceUrl));
            services.AddTransient<IOAuthMergeHandler, OAuthMergeHandler>();

            services.AddOptions();

            services.AddControllers()
            .AddNewtonsoftJson(options => options.SerializerSettings.Converters.Add(new StringEnumConverter()));

            services.AddHttpClient(Microsoft.Extensions.Options.Options.DefaultName, (sp, http) =>
            {
                // Outgoing calls through the default client time out after 30 seconds.
                http.Timeout = new TimeSpan(0, 0, 30);
                http.DefaultRequestHeaders.Add("Access-Control-Allow-Headers", "Origin, X-Requested-With, Content-Type, Accept");
                http.DefaultRequestHeaders.Add("Access-Control-Allow-Origin", "*");
                http.DefaultRequestHeaders.Add("Access-Control-Allow-Methods", "OPTIONS,POST,GET");
            });

            services.AddCors(options =>
            {
                // Name must match the UseCors call; any origin, header and method are allowed.
                options.AddPolicy("Everything", policy =>
                {
                    policy
                    .AllowAnyOrigin()
                    .AllowAnyHeader()
                    .AllowAnyMethod();
                });
            });
        }
    }
}
