/*
 * Sets up the ASP.NET Core host for the chat orchestrator: ConfigureServices registers services,
 * ConfigureContainer adds an Autofac module, and Configure builds the request pipeline. Both
 * ConfigureServices and Configure use the same gate. Outside Development, or when the AppHostTest
 * setting parses as true, OpenIddict token validation and authorization are registered and every
 * controller requires authorization. Otherwise controllers are mapped without authorization. The
 * host calls ConfigureServices and ConfigureContainer before Configure, so the services the
 * middleware needs are registered by the time the pipeline is built.
 */
using Autofac;
using Microsoft.AspNetCore.Diagnostics;
using Microsoft.Extensions.Options;
using Pelrobex.Authorization.OpenIdDict.APISupport;
using Pelrobex.Authorization.OpenIdDict.Utils;
using Pelrobex.InternalServices.Authorisation.AuthPermisssionExtensions;
using Pelrobex.InternalServices.Client;
using Pelrobex.InternalServices.ClientCore;
using Pelrobex.Utils;
using System.Text.Json;

namespace Pelrobex.InternalServices.ChatOrchestrator;

public class Startup
{
    private readonly IWebHostEnvironment _currentEnvironment;
    private readonly IConfiguration      _configuration;

    public Startup(IWebHostEnvironment env, IConfiguration configuration)
    {
        _currentEnvironment = env;
        _configuration      = configuration;
    }

    public void Configure(IApplicationBuilder app)
    {
        // Outside Development, an unhandled exception becomes a 500 response with a JSON body
        // holding the exception's type name and message. Both values are null when no exception
        // feature is present.
        if (_currentEnvironment.IsDevelopment()) app.UseDeveloperExceptionPage();
        else app.UseExceptionHandler(errApp =>
            errApp.Run(async ctx =>
                       {
                           IExceptionHandlerFeature? feature =
                               ctx.Features.Get<IExceptionHandlerFeature>();

                           ctx.Response.StatusCode  = StatusCodes.Status500InternalServerError;
                           ctx.Response.ContentType = "application/json";
                           await ctx.Response.WriteAsync(JsonSerializer.Serialize(new
                                                                                  {
                                                                                      type =
                                                                                          feature?.Error
                                                                                              ?.GetType()
                                                                                              .Name,
                                                                                      message =
                                                                                          feature?.Error?.Message
                                                                                  }));
                       }));

        app.UseRouting();
        app.UseHttpsRedirection();

        // This must stay in step with the condition in ConfigureServices, because the
        // authentication and authorization middleware rely on services registered only in that
        // branch. For example, in Development an AppHostTest value of "True" parses to true and
        // turns security on, while "yes" fails to parse and leaves it off.
        if (!_currentEnvironment.IsDevelopment() ||
            bool.TryParse(_configuration[UtilsRsrc.AppHostTest], out bool test) && test)
        {
            // Authentication runs before authorization, and both sit between UseRouting and
            // UseEndpoints so the authorization metadata of the selected endpoint is available.
            app.UseAuthentication();
            app.UseAuthorization();
            app.UseEndpoints(builder => builder.MapControllers()
                                               .RequireAuthorization());
        }
        else
        {
            app.UseEndpoints(builder => builder.MapControllers());
        }
    }

    public void ConfigureContainer(ContainerBuilder builder)
    {
        builder.RegisterModule(new AutofacBusinessModule(_configuration));
    }

    public void ConfigureServices(IServiceCollection services)
    {
        // A missing or unparsable setting gives false.
        bool test = bool.TryParse(_configuration[UtilsRsrc.AppHostTest], out bool parsed) && parsed;

        if (!_currentEnvironment.IsDevelopment() || test)
        {
            // Looks up this server's client settings by a fixed client id, passing the test flag
            // and connection string. The issuer, audiences and introspection credentials used
            // below come from these settings.
            OpenIdDictApplicationSetUp? applicationSetting =
                OpenIdDictApplicationGenerator.GetApplicationSettingByClientId("chatOrchestrator_server",
                                                                               test,
                                                                               _configuration[
                                                                                   UtilsRsrc
                                                                                       .AppHostConnectionString]);

            services.AddOpenIddict()
                    .AddValidation(options =>
                                   {
                                       options.SetIssuer(applicationSetting.Issuer);
                                       options.AddAudiences(applicationSetting.Audiences);

                                       // Tokens are checked by calling the issuer's introspection
                                       // endpoint with this client's id and secret.
                                       // UseSystemNetHttp supplies the HTTP client for that call.
                                       options.UseIntrospection()
                                              .SetClientId(applicationSetting.ClientId)
                                              .SetClientSecret(applicationSetting.ClientSecret);

                                       options.UseSystemNetHttp();
                                       options.UseAspNetCore();
                                   });

            services.AddAuthentication(options =>
                                       {
                                           // Matches the scheme name of the OpenIddict validation
                                           // handler, so UseAuthentication authenticates each
                                           // request with it.
                                           options.DefaultScheme = "OpenIddict.Validation.AspNetCore";
                                       });

            services.AddAuthorization(options => { options.AddAuthPermissionToPolicy(); });
        }
        else
        {
            // Without UseAuthorization, endpoint routing rejects endpoints that carry
            // authorization metadata. Suppressing that check lets such endpoints run unsecured
            // here.
            services.Configure<RouteOptions>(options =>
                                             {
                                                 options.SuppressCheckForUnhandledSecurityMetadata = true;
                                             });
        }

        // The default named client has a 30-second timeout, and these headers are added to every
        // request it sends.
        services.AddHttpClient(Options.DefaultName,
                               http =>
                               {
                                   http.Timeout = TimeSpan.FromSeconds(30);
                                   http.DefaultRequestHeaders.Add("Access-Control-Allow-Headers",
                                                                  "Origin, X-Requested-With, Content-Type, Accept");
                                   http.DefaultRequestHeaders.Add("Access-Control-Allow-Origin",
                                                                  "*");
                                   http.DefaultRequestHeaders.Add("Access-Control-Allow-Methods",
                                                                  "OPTIONS,POST,GET");
                               });

        services.AddHttpContextAccessor();
        // The provider reads the Request from the current HttpContext when it is created, so it
        // has to be resolved during a request.
        services.AddTransient<IClientAuthenticationHeaderProvider>(c =>
                                                                       new HttpContextUserAuthorizationProvider(c.GetService<IHttpContextAccessor>()
                                                                           .HttpContext.Request));

        services.AddTransient<ApiClient>();
        services.AddOptions();
        services.AddControllers();
    }
}
