/*
 * Configures services, the Autofac container and the request pipeline. Authentication and
 * authorization, with tokens checked through OpenIddict introspection, are enabled outside
 * Development or when the app-host test flag parses to true. Otherwise, controllers are mapped
 * without authorization and route security checks are suppressed. ConfigureServices and Configure
 * test the same condition, because endpoints demand authorization only when validation was
 * registered.
 */
using Autofac;
using Autofac.Multitenant;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Options;
using Pelrobex.Authorization.OpenIdDict.APISupport;
using Pelrobex.Authorization.OpenIdDict.Utils;
using Pelrobex.Tenancy.Providers;
using Pelrobex.Utils;
using Pelrobex.InternalServices.Authorisation.AuthPermisssionExtensions;

namespace Pelrobex.InternalServices.Integration;

public class Startup
{
    private readonly IWebHostEnvironment _currentEnvironment;
    private readonly IConfiguration _configuration;


    public Startup(IWebHostEnvironment env, IConfiguration configuration)
    {
        _currentEnvironment = env;
        _configuration = configuration;
    }

    // This method gets called by the runtime. Use this method to configure the HTTP request pipeline.
    public void Configure(IApplicationBuilder app)
    {
        // In Development the developer exception page is shown; elsewhere, exceptions re-execute
        // the error route served by ErrorsController.
        if (_currentEnvironment.IsDevelopment())
        {
            app.UseDeveloperExceptionPage();
        }
        else
        {
            app.UseExceptionHandler("/error");
        }

        // Routing must come before authentication, authorization and UseEndpoints so the selected
        // endpoint's metadata is available to authorization.
        app.UseRouting();
        
        app.UseImanSwagger(_currentEnvironment);

        app.UseHttpsRedirection();

        // && binds tighter than ||, so this means: not Development, or the test flag is true.
        // Development with AppHostTest "true" still enables auth; Development with the flag
        // missing does not.
        if (_currentEnvironment.IsDevelopment() == false || bool.TryParse(_configuration[UtilsRsrc.AppHostTest], out var isTest) && isTest)
        {
            app.UseAuthentication();
            app.UseAuthorization();

            // RequireAuthorization applies the default policy to every controller endpoint.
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
        bool isTest = false;
        if (bool.TryParse(_configuration[UtilsRsrc.AppHostTest], out isTest) == false)
            isTest = false;

        // Must match the condition in Configure; otherwise endpoints requiring authorization would
        // run without registered validation, or the reverse.
        if (_currentEnvironment.IsDevelopment() == false || isTest == true)
        {
            // Looks up the client id, secret, issuer and audiences for "integration_server",
            // passing the test flag and the app-host connection string.
            var applicationSetting =
                OpenIdDictApplicationGenerator.GetApplicationSettingByClientId(
                    "integration_server", isTest,
                    _configuration[UtilsRsrc.AppHostConnectionString]);

            // Tokens must carry this issuer and audiences, and are validated by calling the remote
            // introspection endpoint with the client credentials.
            services.AddOpenIddict()
                    .AddValidation(options =>
                    {
                        options.SetIssuer(applicationSetting.Issuer);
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

            // Makes OpenIddict validation the default scheme, so UseAuthentication and
            // RequireAuthorization authenticate with it.
            services.AddAuthentication(options =>
            {
                options.DefaultScheme = OpenIddict.Validation.AspNetCore.OpenIddictValidationAspNetCoreDefaults
                    .AuthenticationScheme;
            });

            services.AddAuthorization(options => { options.AddAuthPermissionToPolicy(); });
        }
        else
        {
            // With no authorization middleware, the endpoint middleware would throw for endpoints
            // carrying authorization metadata; this setting lets them run.
            services.Configure<RouteOptions>(options =>
            {
                options.SuppressCheckForUnhandledSecurityMetadata = true;
            });
        }

        // Configures the default client that IHttpClientFactory returns when no name is given: a
        // 30-second timeout, and these headers attached to every request it sends.
        services.AddHttpClient(Options.DefaultName, (sp, http) =>
        {
            http.Timeout = TimeSpan.FromSeconds(30);
            http.DefaultRequestHeaders.Add("Access-Control-Allow-Headers", "Origin, X-Requested-With, Content-Type, Accept");
            http.DefaultRequestHeaders.Add("Access-Control-Allow-Origin", "*");
            http.DefaultRequestHeaders.Add("Access-Control-Allow-Methods", "OPTIONS,POST,GET");
        });

        // A singleton accessor is needed by the header-provider registration in
        // AutofacBusinessModule, which reads the current HttpContext.
        services.AddSingleton<IHttpContextAccessor, HttpContextAccessor>();

        services.AddMultitenantStrategy();
        
        // Makes each request's services resolve from the lifetime scope of the tenant that the
        // strategy identifies.
        services.AddAutofacMultitenantRequestServices();
        services.AddOptions();
        
        // Serializes controller JSON with Newtonsoft, using camel-case names and the depth limit.
        services.AddControllers().AddNewtonsoftJson(NewtonsoftSerialization.Configure);
        services.AddImanSwagger("IMan Integration Service API");
    }
}
