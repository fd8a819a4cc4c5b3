/*
 * Configures the data service host. Autofac registrations come from AutofacBusinessModule, while
 * ConfigureServices adds multitenant request services, Newtonsoft-based controllers, a SignalR
 * hub, CORS, optional OpenIddict validation and background transform processing. Configure builds
 * the request pipeline. Both methods use the same rule to decide whether authentication is on,
 * which keeps the registered services and the middleware consistent. When it is on, controllers
 * require authorization, and otherwise endpoints are mapped open.
 */
using Autofac;
using Autofac.Integration.AspNetCore.Multitenant;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Cors.Infrastructure;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Newtonsoft.Json.Converters;
using Pelrobex.Authorization.OpenIdDict.APISupport;
using Pelrobex.Authorization.OpenIdDict.Utils;
using Pelrobex.Common.Extensions;
using Pelrobex.Data.Transform;
using Pelrobex.InternalServices.DataService.Hubs;
using Pelrobex.InternalServices.DataService.Services;
using Pelrobex.Tenancy.Providers;
using Pelrobex.Utils;

namespace Pelrobex.InternalServices.DataService
{
    public class Startup
    {
              
        readonly IConfiguration _configuration;

        private IWebHostEnvironment CurrentEnvironment { get; set; }

        public Startup(IWebHostEnvironment env, IConfiguration configuration)
        {            
            CurrentEnvironment = env;
            _configuration = configuration;
        }

        public void ConfigureContainer(ContainerBuilder builder)
        {
            builder.RegisterModule(new AutofacBusinessModule());
        }

        public void ConfigureServices(IServiceCollection services)
        {
            services.AddMultitenantStrategy();
            services.AddSingleton<MultitenantServiceScopeFactoryAdapter>();
            services.AddAutofacMultitenantRequestServices();
            services.AddOptions();
         
            services.AddControllers().AddNewtonsoftJson(options => {
                // Enums are written as their names rather than numbers in controller responses.
                options.SerializerSettings.Converters.Add(new StringEnumConverter());
            });

            services.AddTransient<DataServiceHub>();
            // The hub's JSON protocol gets TransactionIteratorJsonConverter, the converter
            // JSONTransformer also uses, so transaction iterators serialize the same way in both
            // places.
            services.AddSignalR().AddJsonProtocol(o => { o.PayloadSerializerOptions.Converters.Add(new TransactionIteratorJsonConverter()); });
          
            services.AddCors(options => {
                options.AddPolicy("CORSPolicy",
                builder => builder
                    .AllowAnyMethod()
                    .AllowAnyHeader()
                    .AllowCredentials()
                    .SetIsOriginAllowed((hosts)=> { return true; }));
                });

            bool productionMode;            
            // This is true only when the setting parses as a boolean and is true: "True" gives
            // true, while a missing value or "yes" gives false.
            productionMode = bool.TryParse(_configuration[UtilsRsrc.AppHostTest], out productionMode) && productionMode;

            // Validation is enabled in every non-Development environment, and also in Development
            // when the flag above is true.
            if (!CurrentEnvironment.IsDevelopment() || productionMode)
            {

                // The issuer, audiences and introspection credentials for the "dataService_server"
                // client are loaded using the host connection string, and tokens are then checked
                // by introspection against that issuer over System.Net.Http.
                var config = OpenIdDictApplicationGenerator.GetApplicationSettingByClientId("dataService_server", productionMode, _configuration[UtilsRsrc.AppHostConnectionString]);
                services.AddOpenIddict()
                     .AddValidation(options =>
                     {
                         options.SetIssuer(config.Issuer);
                         options.AddAudiences(config.Audiences);
                         options.UseIntrospection().SetClientId(config.ClientId).SetClientSecret(config.ClientSecret);
                         options.UseSystemNetHttp();
                         options.UseAspNetCore();
                     });

                services.AddAuthentication("OpenIddict.Validation.AspNetCore");
                services.AddAuthorization();
            }

            services.AddSingleton<ITransformCancellationRegistry, TransformCancellationRegistry>();
            services.AddHostedService<TransformProcessorHostedService>();
            // Registered as a singleton, so every resolver gets the same queue instance.
            services.AddSingleton<IBackgroundTaskQueue>(ctx =>            
            {
                return new TransformProcessTaskQueue(100);
            });
                   
        }


        public void Configure(IApplicationBuilder app)
        {
            if (CurrentEnvironment.IsDevelopment())
            {
                app.UseDeveloperExceptionPage();
            }
            
            app.UseRouting();

            bool productionMode;    
            // Repeats the rule from ConfigureServices, so authentication middleware is added
            // exactly when the OpenIddict validation services were registered.
            productionMode = bool.TryParse(_configuration[UtilsRsrc.AppHostTest], out productionMode) && productionMode;

            if (!CurrentEnvironment.IsDevelopment() || productionMode)
            {
                app.UseAuthentication();
                app.UseAuthorization();

                app.UseEndpoints(endpoints =>
                {
                    endpoints.MapControllers().RequireAuthorization();
                    // Only the controllers get RequireAuthorization; the hub is mapped the same
                    // way in both branches.
                    endpoints.MapHub<DataServiceHub>("/hubs/dataServices");
                });
            }
            else
            {
                app.UseEndpoints(endpoints =>
                {
                    endpoints.MapControllers();
                    endpoints.MapHub<DataServiceHub>("/hubs/dataServices");
                });

            } 
         
            app.ApplicationServices.GetAutofacRoot();
        }
   
    }
}
