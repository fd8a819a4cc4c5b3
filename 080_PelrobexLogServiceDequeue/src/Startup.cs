/*
 * Wires up DI and the request pipeline for the log-forwarding service. Authentication is on
 * outside Development or when the AppHostTest setting parses as true. In that case, OpenIddict
 * validates tokens by introspection, and every controller and the hub require authorization. Both
 * methods check the same condition; if they disagree, the pipeline calls authentication middleware
 * whose services were never registered. One queue handle and one hub are singletons, so the hub's
 * background loop reads a single shared queue.
 */
using Microsoft.AspNetCore.Authentication;
using Pelrobex.Authorization.OpenIdDict.APISupport;
using Pelrobex.Utils;
using Pelrobex.InternalServices.ServiceDefaults;
using Pelrobex.LogService.Dequeue.Hubs;
using Pelrobex.Utils.Messaging.Model;
using Pelrobex.Utils.Messaging.Windows;

namespace Pelrobex.LogService.Dequeue;

public class Startup
{
    private const string HUB_PATH = "/hubs/errorEntries";
    private readonly IConfiguration _configuration;

    private IWebHostEnvironment CurrentEnvironment { get; set; }

    public Startup(IWebHostEnvironment env, IConfiguration configuration)
    {
        this.CurrentEnvironment = env;
        _configuration = configuration;
    }

    // This method gets called by the runtime. Use this method to add services to the container.
    public void ConfigureServices(IServiceCollection services)
    {
        bool isAppHostEnvironment=false;
        // Values that don't parse, such as "yes" or a missing key, count as false. "True" parses
        // and counts as true.
        isAppHostEnvironment = bool.TryParse(_configuration[UtilsRsrc.AppHostTest], out isAppHostEnvironment) && isAppHostEnvironment;
        if (!CurrentEnvironment.IsDevelopment() || isAppHostEnvironment)
        {
            // The issuer, audiences and introspection credentials all come from the
            // "logService_server" client settings.
            var applicationSetting = OpenIdDictApplicationGenerator.GetApplicationSettingByClientId("logService_server",
                isAppHostEnvironment, _configuration[UtilsRsrc.AppHostConnectionString]);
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

            services.AddAuthentication(OpenIddict.Validation.AspNetCore.OpenIddictValidationAspNetCoreDefaults.AuthenticationScheme);
            services.AddAuthorization();
        }
        services.AddSingleton<IMessageSystem, MessageSystem>();
        services.AddSingleton<IMessageQueue>(provider =>
        {
            IMessageSystem messageSystem = provider.GetRequiredService<IMessageSystem>();
            // The test queue setting overrides the default private queue name.
            var queueName = _configuration["ASPNETCORE_TESTQUEUENAME"] ?? ".\\PRIVATE$\\PelrobexLogViewQueue";

            return messageSystem.MessageQueueFactory.Create(queueName);
        });
        // A single hub instance holds the queue consumer started in its constructor.
        services.AddSingleton<ErrorEntryHub>();
        services.AddSignalR();

        // Serviço para aceitar requisições do browser!
        services.AddCors(options =>
        {
            options.AddPolicy("CORSPolicy",
                builder => builder.AllowAnyMethod().AllowAnyHeader()
                       .AllowCredentials()
                       .SetIsOriginAllowed((hosts) => true));
        });
        services.AddControllers();
    }

    // This method gets called by the runtime. Use this method to configure the HTTP request pipeline.
    public void Configure(IApplicationBuilder app)
    {
        if (CurrentEnvironment.IsDevelopment())
        {
            app.UseDeveloperExceptionPage();
        }
        else
        {
            // Routes unhandled exceptions to ErrorsController.
            app.UseExceptionHandler("/error");
        }
        app.UseCors("CORSPolicy");
        app.UseRouting();
        app.UseHttpsRedirection();;
        var isAppHostEnvironment = false;
        // Short-circuiting means the AppHostTest setting is read only in Development, which
        // matches the condition in ConfigureServices.
        if (!CurrentEnvironment.IsDevelopment() || (bool.TryParse(_configuration[UtilsRsrc.AppHostTest], out isAppHostEnvironment) && isAppHostEnvironment))
        {
            // Authentication must run before authorization and come after UseRouting, so the
            // endpoint's policy is known.
            app.UseAuthentication();
            app.UseAuthorization();


            app.UseEndpoints(endpoints =>
            {
                endpoints.MapControllers().RequireAuthorization();
                endpoints.MapHub<ErrorEntryHub>(HUB_PATH).RequireAuthorization();
            });
        }
        else
        {
            // In Development without AppHostTest, controllers and the hub are open to anyone.
            app.UseEndpoints(endpoints =>
            {
                endpoints.MapControllers();
                endpoints.MapHub<ErrorEntryHub>(HUB_PATH);
            });
        }
    }
}
