/*
 * Wires up the OAuth BFF web service. ConfigureServices registers OpenIddict token validation,
 * authentication and authorization only outside Development or when AppHostTest is true. It then
 * registers the singletons, mediator factory, multitenant support and FluentValidation validators
 * the controllers use. ConfigureContainer adds the Autofac module, and Configure builds the
 * pipeline, requiring authorization on every controller under the same condition. The two
 * conditions must stay in step, since the middleware and the policy depend on services registered
 * only in that branch.
 */
using System.Diagnostics.CodeAnalysis;

using Autofac;
using Autofac.Multitenant;

using FluentValidation;
using FluentValidation.AspNetCore;

using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.Hosting;
using Microsoft.OpenApi.Models;

using OpenIddict.Validation.AspNetCore;

using Pelrobex.InternalServices.Authorisation.AuthPermisssionExtensions;
using Pelrobex.InternalServices.OAuthBff.Mediators;
using Pelrobex.InternalServices.OAuthBff.Validators;
using Pelrobex.Data.Transform.Webservices.OAuth2;
using Pelrobex.Tenancy.Providers;
using Pelrobex.Utils;
using Pelrobex.Utils.Cryptography;
using Pelrobex.Utils.FileSystem.Model;
using Pelrobex.Utils.FileSystem.Windows;
using Pelrobex.Utils.Model;
using Pelrobex.Utils.Services;
using Pelrobex.Utils.Windows.Implementation;
using Microsoft.Extensions.Configuration;
using Pelrobex.Authorization.OpenIdDict.APISupport;
using Pelrobex.Authorization.OpenIdDict.Utils;
using OpenIddict.Validation.SystemNetHttp;


/// <summary>
/// Startup class of Web API Service
/// </summary>
namespace Pelrobex.InternalServices.OAuthBff
{
    [ExcludeFromCodeCoverage]
    public class Startup
    {
        private readonly IConfiguration _configuration;
        /// <summary>
        /// Kept from construction so both ConfigureServices and Configure can check for
        /// Development.
        /// </summary>
        private IWebHostEnvironment CurrentEnvironment { get; set; }

        /// <summary>
        /// Constructor to construct new instances of the Startup class
        /// </summary>
        /// <param name="env"></param>
        /// <param name="configuration"></param>
        public Startup(IWebHostEnvironment env, IConfiguration configuration)
        {
            this.CurrentEnvironment = env;
            this._configuration = configuration;
        }

        /// <summary>
        /// This method gets called by the runtime. Use this method to add services to the container.
        /// </summary>
        /// <param name="services">Services to be added</param>
        public void ConfigureServices(IServiceCollection services)
        {
            bool isAppHostTest;
            // A missing or unparseable setting leaves isAppHostTest false.
            Boolean.TryParse(_configuration[UtilsRsrc.AppHostTest], out isAppHostTest);
            if (!CurrentEnvironment.IsDevelopment() || isAppHostTest)
            {
                // Loads the issuer, audiences and client credentials for the oauthBff_server
                // client, reading them through the AppHost connection string.
                OpenIdDictApplicationSetUp applicationSetting =
               OpenIdDictApplicationGenerator.GetApplicationSettingByClientId(
               "oauthBff_server", isAppHostTest, _configuration[UtilsRsrc.AppHostConnectionString]);

                services.AddOpenIddict().AddValidation(options =>
                {
                    options.SetIssuer(applicationSetting.Issuer);
                    options.AddAudiences(applicationSetting.Audiences);
                    // Tokens are checked by calling the issuer's introspection endpoint with this
                    // client's id and secret, sent through System.Net.Http.
                    options.UseIntrospection().SetClientId(applicationSetting.ClientId).SetClientSecret(applicationSetting.ClientSecret);
                    options.UseSystemNetHttp();
                    options.UseAspNetCore();
                });

                services.AddAuthentication(options =>
                {
                    // Makes OpenIddict validation the scheme used whenever no scheme is named.
                    options.DefaultScheme = OpenIddictValidationAspNetCoreDefaults.AuthenticationScheme;
                });


                services.AddAuthorization(options =>
                {
                    options.AddAuthPermissionToPolicy();
                });
            }
            else
            {
                // Without authorization middleware, endpoint routing would throw for endpoints
                // carrying authorization metadata; this setting lets such controllers run
                // unauthenticated in Development.
                services.Configure<RouteOptions>(opts => opts.SuppressCheckForUnhandledSecurityMetadata = true);
            }

            // These are shared singletons the mediators and controllers depend on;
            // ConfigurationServices is what the mediators pass on to ConnectorAuthRequester.
            services.AddSingleton<ConnectorAuthRequester>(); 
            services.AddSingleton<IConnectorAuthRequestUrlProvider, ConnectorAuthRequestUrlProvider>();
            services.AddSingleton<IEncryptProvider, WindowsEncryptProvider>();
            services.AddSingleton<IFileSystem, FileSystem>();
            services.AddSingleton<ConfigurationServices>();
            services.AddSingleton<Pelrobex.Utils.Model.IConfigurationProvider, WindowsConfigurationProvider>();
            services.AddSingleton<IOAuthMediatorFactory, OAuthMediatorFactory>();
            // These support the MultitenantContainer that Program builds from the resolved tenant
            // strategy.
            services.AddMultitenantStrategy();
            services.AddAutofacMultitenantRequestServices();
            // Registered validators run during model binding, and their failures land in
            // ModelState before any action runs.
            services.AddFluentValidationAutoValidation();
            services.AddFluentValidationClientsideAdapters();
            // Scans this assembly and registers every validator class it contains.
            services.AddValidatorsFromAssemblyContaining<SystemConnectorRegistrationRequestValidator>();
            services.AddOptions();
            services.AddControllers();
            services.AddEndpointsApiExplorer();
            services.AddSwaggerGen();
        }

        /// <summary>
        /// To set the registration of all services and repositories that needs to be available for Autofac container to resolve when reqd
        /// </summary>
        /// <param name="builder"></param>
        public void ConfigureContainer(ContainerBuilder builder)
        {
            // ASP.NET Core calls this after ConfigureServices, so the module's registrations can
            // override earlier ones.
            builder.RegisterModule(new AutofacBusinessModule(_configuration));
        }

        /// <summary>
        /// This method gets called by the runtime.  Use this method to configure the HTTP request pipeline.
        /// </summary>
        /// <param name="app">application build reference</param>
        public void Configure(IApplicationBuilder app)
        {
            if (CurrentEnvironment.IsDevelopment())
            {
                app.UseSwagger();
                app.UseSwaggerUI();
            }

            app.UseRouting();
            app.UseHttpsRedirection();

            bool isAppHostTest;
            // Same rule as in ConfigureServices; the non-short-circuit & still yields true only
            // when the setting parses as true.
            if (!CurrentEnvironment.IsDevelopment() || (Boolean.TryParse(_configuration[UtilsRsrc.AppHostTest], out isAppHostTest) & isAppHostTest))
            {
                // These must sit between UseRouting and UseEndpoints so authorization can read the
                // selected endpoint's metadata.
                app.UseAuthentication();
                app.UseAuthorization();

                // Applies the default policy to every controller, so unauthenticated calls are
                // refused.
                app.UseEndpoints(builder => builder.MapControllers().RequireAuthorization());

            }
            else
            {
                app.UseEndpoints(builder => builder.MapControllers());
            }

        }

    }
}
