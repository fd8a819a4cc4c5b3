/*
 * Configures the ASP.NET Core pipeline, services and Autofac container for the metadata service.
 * Authentication is switched on outside Development, or whenever AppHostTest is true. It uses
 * OpenIddict token validation through introspection, and every controller then requires
 * authorization. Otherwise, in Development, controllers are mapped open. Container registrations
 * come from AutofacBusinessModule, and JSON options gain converters for system import and
 * transform definitions.
 */
using Autofac;

using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

using OpenIddict.Validation;
using OpenIddict.Validation.AspNetCore;

using Pelrobex.Authorization.OpenIdDict.APISupport;
using Pelrobex.Connectors;
using Pelrobex.Tenancy.Providers;
using Pelrobex.Utils;

namespace Pelrobex.InternalServices.MetaData
{
    public class Startup
    {
        public Startup(IWebHostEnvironment env, IConfiguration configuration)
        {
            CurrentEnvironment = env;
            _configuration = configuration;

        }

        private readonly IConfiguration _configuration;

        private IWebHostEnvironment CurrentEnvironment { get; set; }


        public void Configure(IApplicationBuilder app)
        {
            if (CurrentEnvironment.IsDevelopment())
            {
                app.UseDeveloperExceptionPage();
            }
            else
            {
                // Failures outside Development re-execute to the ErrorsController route.
                app.UseExceptionHandler("/error");
            }

            app.UseRouting();

            app.UseHttpsRedirection();

            // Must agree with the condition in ConfigureServices. Calling UseAuthentication and
            // RequireAuthorization without the services registered there would fail.
            if (!CurrentEnvironment.IsDevelopment() || (bool.TryParse(_configuration[UtilsRsrc.AppHostTest], out bool test) && test))
            {
                app.UseAuthentication();
                app.UseAuthorization();
        
                app.UseEndpoints(builder =>
                {
                    builder.MapControllers().RequireAuthorization();
                });
            }
            else
            {
                app.UseEndpoints(builder =>
                {
                    builder.MapControllers();
                });
            }
        }
        /// <summary>
        /// Called by the Autofac host integration to add the business registrations to the root
        /// container.
        /// </summary>
        public void ConfigureContainer(ContainerBuilder builder)
        {
            builder.RegisterModule(new AutofacBusinessModule(_configuration));
        }


        public void ConfigureServices(IServiceCollection services)
        {
            // The out variable is reused as the final flag, so it is true only for a value that
            // parses as true.
            bool test = bool.TryParse(_configuration[UtilsRsrc.AppHostTest], out test) && test;
    
            if (!CurrentEnvironment.IsDevelopment() | test)
            {
               // Looks up issuer, audiences and client credentials for the "metaData_server"
               // client. In test mode the app host connection string is passed along with the
               // flag.
               var applicationSetting= OpenIdDictApplicationGenerator.GetApplicationSettingByClientId("metaData_server", test, _configuration[UtilsRsrc.AppHostConnectionString]);
               services.AddOpenIddict()
                       .AddValidation(options =>
                                      {
                                          // Note: the validation handler uses OpenID Connect discovery
                                          // to retrieve the address of the introspection endpoint.
                                          options.SetIssuer(applicationSetting.Issuer);
                                          // Tokens whose audience is not among these audiences are
                                          // rejected.
                                          options.AddAudiences(applicationSetting.Audiences);

                                          // Configure the validation handler to use introspection and register the client
                                          // credentials used when communicating with the remote introspection endpoint.
                                          options.UseIntrospection()
                                                 .SetClientId(applicationSetting.ClientId)
                                                 .SetClientSecret(applicationSetting.ClientSecret)
                                          ;

                                          // Register the System.Net.Http integration.
                                          options.UseSystemNetHttp();

                                          // Register the ASP.NET Core host.
                                          options.UseAspNetCore();
                                      });

               // Makes OpenIddict validation the default scheme, which RequireAuthorization in
               // Configure relies on.
               services.AddAuthentication(OpenIddictValidationAspNetCoreDefaults.AuthenticationScheme);

               services.AddAuthorization();
            }
        
            // The strategy registered here is what ConfigureMultitenantContainer resolves when it
            // wraps the container.
            services.AddMultitenantStrategy();
            services.AddAutofacMultitenantRequestServices();
            services.AddOptions();
            // The converters are added to every controller's System.Text.Json options, for both
            // reading and writing.
            services.AddControllers().AddJsonOptions(o =>
            {
                o.JsonSerializerOptions.Converters.Add(new SystemImportJsonConverter());
                o.JsonSerializerOptions.Converters.Add(new TransformDefinitionJsonConverter());
            });
        }
    }

}
