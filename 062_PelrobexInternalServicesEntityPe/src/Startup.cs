/*
 * Sets up the ASP.NET Core side of the service. ConfigureServices registers OpenIddict token
 * validation, authorization, HTTP clients, service URL providers, multitenancy and controllers.
 * ConfigureContainer adds the Autofac registrations, and Configure builds the middleware pipeline.
 * Authentication is enabled outside Development, or whenever the app-host test flag parses as
 * true, and then every mapped controller requires authorization. The FileOps extern alias brings
 * in another assembly's FileSystemOpsController as an application part, and ConfigureContainer
 * registers the services that controller needs.
 */
extern alias FileOps;
using Autofac;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Pelrobex.InternalServices.Authorisation.AuthPermisssionExtensions;
using Pelrobex.Authorization.OpenIdDict.APISupport;
using Pelrobex.Tenancy.Providers;
using Pelrobex.InternalServices.Client;
using Microsoft.Extensions.Http;
using Microsoft.AspNetCore.Http;
using Pelrobex.InternalServices.ClientCore;
using Pelrobex.Authorization.OpenIdDict.Utils;
using Pelrobex.Utils.Windows.Implementation;
using Pelrobex.InternalServices.OAuthBff.Client;
using Pelrobex.Utils.Model;
using Microsoft.AspNetCore.Routing;
using Pelrobex.Data.Repository;
using Microsoft.AspNetCore.Http.Extensions;
using Microsoft.AspNetCore.Authorization;
using Pelrobex.InternalServices.ServiceDefaults;
using Pelrobex.InternalServices.EntityPersistence.Services;
using Pelrobex.Utils;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Mvc;

namespace Pelrobex.InternalServices.EntityPersistence
{
    public class Startup
    {
        private readonly IWebHostEnvironment _currentEnvironment;
        private readonly IConfiguration _configuration;
        public Startup(IWebHostEnvironment env, IConfiguration configuration)
        {
            this._currentEnvironment = env;
            _configuration = configuration;
        }


        // This method gets called by the runtime. Use this method to configure the HTTP request pipeline.
        public void Configure(IApplicationBuilder app)
        {
            // In Development, the developer exception page shows errors. Elsewhere, unhandled
            // exceptions re-execute the request at /error, which ErrorsController serves.
            if (_currentEnvironment.IsDevelopment())
            {
                app.UseDeveloperExceptionPage();
            }
            else
            {
                app.UseExceptionHandler("/error");
            }

            // Routing has to come before authentication and authorization, so that those
            // middlewares see the selected endpoint and its metadata.
            app.UseRouting();
            app.UseHttpsRedirection();

            // This test matches the one in ConfigureServices, which registers the OpenIddict
            // scheme and policies only when it holds. The two must stay in step, or authentication
            // runs without a configured scheme.
            if (!_currentEnvironment.IsDevelopment() || (bool.TryParse(_configuration[UtilsRsrc.AppHostTest], out var isHosted) && isHosted))
            {
                app.UseAuthentication();
                app.UseAuthorization();

                app.UseEndpoints(builder =>
                {
                    // RequireAuthorization applies the default policy to every controller
                    // endpoint. The [AllowAnonymous] on ErrorsController still exempts /error.
                    builder.MapControllers()
                        .RequireAuthorization();

                });

            }
            else
            {
                app.UseEndpoints(builder =>
                {
                    // Without the authorization middleware, endpoints that carry authorization
                    // metadata would fail routing's security check; the suppression in
                    // ConfigureServices prevents that.
                    builder.MapControllers();

                });

            }



        }

        // This method gets called by the runtime. Use this method to add services to the container.
        public void ConfigureContainer(ContainerBuilder builder)
        {
            // Add any Autofac modules or registrations.
            // This is called AFTER ConfigureServices so things you
            // register here OVERRIDE things registered in ConfigureServices.
            builder.RegisterModule(new AutofacBusinessModule(_configuration));

            // What 064's FileSystemOpsController needs beyond this host's registrations, as 064's AutofacBusinessModule registers it.
            builder.RegisterType<Pelrobex.Data.Transform.FileSystemFactory>().As<Utils.FileSystem.Model.IFileSystemFactory>();
            // ConfigurationServices is registered only as itself, not under any interface.
            builder.RegisterType<Utils.Services.ConfigurationServices>().AsSelf();
            // The filter is scoped to the lifetime scope, so each request scope gets one instance.
            builder.RegisterType<FileOps::Pelrobex.InternalServices.FileOperations.Security.FileExplorerPathFilter>().As<FileOps::Pelrobex.InternalServices.FileOperations.Security.IFileExplorerPathFilter>().InstancePerLifetimeScope();
        }

        // Proper use of the different Configure methods to set up the middleware pipeline
        // https://docs.microsoft.com/en-us/aspnet/core/fundamentals/dependency-injection?view=aspnetcore-5.0#asp
        // Entry for generic services
        public void ConfigureServices(IServiceCollection services)
        {
            // The non-short-circuit | makes TryParse always run, so isHosted is definitely
            // assigned for the call below. With ||, the compiler would reject that use.
            if (!_currentEnvironment.IsDevelopment() | (bool.TryParse(_configuration[UtilsRsrc.AppHostTest], out var isHosted) && isHosted))
            {
                // Loads the OpenIddict settings for client "entity_persistence_server". When
                // hosted, it passes the app-host connection string for the lookup.
                var applicationSetting = OpenIdDictApplicationGenerator.GetApplicationSettingByClientId("entity_persistence_server", isHosted, _configuration[UtilsRsrc.AppHostConnectionString]);

                services.AddOpenIddict().AddValidation(options =>
                {
                    options.SetIssuer(applicationSetting.Issuer);
                    options.AddAudiences(applicationSetting.Audiences);

                    // Tokens are checked by introspection with the issuer, authenticating with
                    // this client's id and secret. UseSystemNetHttp supplies the HTTP client for
                    // those calls.
                    options.UseIntrospection()
                                     .SetClientId(applicationSetting.ClientId)
                                     .SetClientSecret(applicationSetting.ClientSecret);

                    options.UseSystemNetHttp();

                    options.UseAspNetCore();
                });


                services.AddAuthentication(options =>
                {
                    // Making OpenIddict validation the default scheme lets UseAuthentication in
                    // Configure authenticate every request with it.
                    options.DefaultScheme = OpenIddict.Validation.AspNetCore.OpenIddictValidationAspNetCoreDefaults.AuthenticationScheme;

                });

                services.AddAuthorization(options =>
                {
                    options.AddAuthPermissionToPolicy();
                });

            }
            else
            {
                //https://github.com/dotnet/aspnetcore/issues/45303
                services.Configure<RouteOptions>(options =>
                {
                    // This branch corresponds to Configure skipping UseAuthorization. Without this
                    // setting, routing throws for endpoints that carry authorization metadata.
                    options.SuppressCheckForUnhandledSecurityMetadata = true;
                });

            }


            // Clients created with the default name time out after 30 seconds and send these three
            // headers on every outgoing request.
            services.AddHttpClient(Microsoft.Extensions.Options.Options.DefaultName, (sp, http) =>
            {
                http.Timeout = new TimeSpan(0, 0, 30);
                http.DefaultRequestHeaders.Add("Access-Control-Allow-Headers", "Origin, X-Requested-With, Content-Type, Accept");
                http.DefaultRequestHeaders.Add("Access-Control-Allow-Origin", "*");
                http.DefaultRequestHeaders.Add("Access-Control-Allow-Methods", "OPTIONS,POST,GET");
            });


            services.AddHttpContextAccessor();

            // Reads the current request through IHttpContextAccessor, so it can be resolved only
            // while an HTTP request is in progress.
            services.AddTransient<IClientAuthenticationHeaderProvider>(c => new HttpContextUserAuthorizationProvider(c.GetService<IHttpContextAccessor>().HttpContext.Request));

            services.AddTransient<ApiClient>();

            // When deploying to Azure the hosting certificate will need to be copied to the USER DATA /p/WebConfigBin folder. 
            // This is in the same directory as all the service web.config files.
            // USER and ROLE certificate hosting folders will also reside in this folder too.
            services.AddSingleton<OAuthBffUrlProvider>(c => new OAuthBffUrlProvider(new ServiceUrlBuilder(new CertificateServiceFactory(c.GetService<Utils.Model.IConfigurationProvider>())).OAuthBffServiceUrl));
            services.AddTransient<IOAuthMergeHandler, OAuthMergeHandler>();

            // As a singleton, the URL is built once from the configuration provider, on first
            // resolution, and then reused.
            services.AddSingleton<AuthorisationServiceUrlProvider>(c => new AuthorisationServiceUrlProvider(new ServiceUrlBuilder(new CertificateServiceFactory(c.GetService<Utils.Model.IConfigurationProvider>())).AuthorizationServiceUrl));
            services.AddTransient<IHttpListenerPartnerClient, HttpListenerPartnerClient>();


            //Enable multi tenant services
            services.AddMultitenantStrategy();
            // Per-request services are then resolved from the current tenant's lifetime scope.
            services.AddAutofacMultitenantRequestServices();


            services.AddOptions();

            services.AddControllers(options =>
            {
                // Adds the comma-separated array binder provider to MVC's list of binder
                // providers.
                options.AddCommaSeparatedArrayModelBinderProvider();
            })
            // The explorer's /entityPersistence/FileSystemOps calls arrive here (entity-api/FileSystemOps): 064's controller.
            .AddApplicationPart(typeof(FileOps::Pelrobex.InternalServices.FileOperations.Controllers.FileSystemOpsController).Assembly);


        }


    }
}
