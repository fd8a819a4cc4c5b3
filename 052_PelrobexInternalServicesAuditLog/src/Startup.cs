/*
 * Sets up the audit log web host. ConfigureServices registers MVC, SignalR, CORS, optional
 * OpenIddict validation, and the queues and hosted services. ConfigureContainer adds Autofac
 * types, including a tenant taken from the caller's claim. Configure builds the pipeline. Both
 * ConfigureServices and Configure turn authentication on outside Development or when AppHostTest
 * is true; the two checks must match so the middleware only runs when its services exist.
 */
using Autofac;
using Microsoft.AspNetCore.Cors.Infrastructure;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Converters;
using Pelrobex.Authorization.OpenIdDict.APISupport;
using Pelrobex.Authorization.OpenIdDict.Utils;
using Pelrobex.Data.Transform.IOC;
using Pelrobex.InternalServices.AuditLog.Hubs;
using Pelrobex.InternalServices.AuditLog.Services;
using Pelrobex.Tenancy.Model;
using Pelrobex.Utils;
using Pelrobex.Utils.Model;
using Pelrobex.Utils.Windows.Implementation;

namespace Pelrobex.InternalServices.AuditLog;

using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;

/// <summary>
/// Startup configuration for the Audit Log Service.
/// </summary>
public class Startup
{
    private readonly IConfiguration _configuration;

    private IWebHostEnvironment CurrentEnvironment { get; set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="Startup"/> class.
    /// </summary>
    public Startup(IWebHostEnvironment env, IConfiguration configuration)
    {
        CurrentEnvironment = env;
        _configuration = configuration;
    }

    /// <summary>
    /// Configures the HTTP request pipeline.
    /// </summary>
    public void Configure(IApplicationBuilder app)
    {
        if (CurrentEnvironment.IsDevelopment())
        {
            app.UseDeveloperExceptionPage();
        }
        app.UseRouting();
        // Placed between UseRouting and UseEndpoints so CORSPolicy applies to routed endpoints.
        app.UseCors("CORSPolicy");

        // A missing or non-boolean AppHostTest parses as false, so a plain Development host takes
        // the unauthenticated branch.
        if (!CurrentEnvironment.IsDevelopment() || (bool.TryParse(_configuration[UtilsRsrc.AppHostTest], out var test) && test))
        {
            app.UseAuthentication();
            app.UseAuthorization();

            app.UseEndpoints(endpoints =>
            {
                // Only controllers get RequireAuthorization; the hubs are mapped the same in both
                // branches.
                endpoints.MapControllers().RequireAuthorization();
                endpoints.MapHub<AuditLogHub>("/hubs/auditLog");
                endpoints.MapHub<TransformEventHub>("/hubs/transformevent");
            });
        }
        else
        {
            app.UseEndpoints(endpoints =>
            {
                endpoints.MapControllers();
                endpoints.MapHub<AuditLogHub>("/hubs/auditLog");
                endpoints.MapHub<TransformEventHub>("/hubs/transformevent");
            });
        }
    }

    /// <summary>
    /// Configures the Autofac container.
    /// </summary>
    public void ConfigureContainer(ContainerBuilder builder)
    {
        TransformCoordinatorRegisterer.RegisterSessionBuilder(builder);
        builder.RegisterType<WindowsConfigurationProvider>()
            .As<Pelrobex.Utils.Model.IConfigurationProvider>()
            .SingleInstance();
        // AuditLogQueryExecutor opens child scopes that re-register ITenantInfo and the sessions,
        // so a query service resolved there uses the given tenant, not the claim below.
        builder.RegisterType<AuditLogQueryExecutor>()
               .As<IAuditLogQueryExecutor>()
               .InstancePerLifetimeScope();

        builder.RegisterType<AuditLogQueryService>()
               .As<IAuditLogQueryService>()
               .InstancePerLifetimeScope();

        builder.RegisterType<TransformEventWriter>()
               .As<ITransformEventWriter>()
               .InstancePerLifetimeScope();

        // Resolving this outside a request, or for a user with no DataKey claim, throws
        // UnauthorizedAccessException.
        builder.Register(ctx =>
             {
                 var httpContextAccessor = ctx.Resolve<IHttpContextAccessor>();
                 var tenantClaim = httpContextAccessor.HttpContext?.User?.FindFirst("DataKey")?.Value;

                 if (string.IsNullOrEmpty(tenantClaim))
                 {
                     throw new UnauthorizedAccessException("No tenant information found in user claims");
                 }

                 // A claim of "42." becomes "42" and parses to 42; "abc" throws.
                 var tenantId = tenantClaim.TrimEnd('.'); // Remove the trailing dot
                 if (!int.TryParse(tenantId, out var intTenantId))
                 {
                     throw new InvalidOperationException($"Invalid tenant ID format: {tenantClaim}");
                 }

                 return new TenantInfo(intTenantId, string.Empty, tenantId);
             })
           .As<ITenantInfo>()
           .InstancePerLifetimeScope();
    }

    /// <summary>
    /// Configures services.
    /// </summary>
    public void ConfigureServices(IServiceCollection services)
    {
        services.AddOptions();
        services.AddHttpContextAccessor();
        services.AddControllers()
            .AddNewtonsoftJson(options =>
                {
                    options.SerializerSettings.Converters.Add(new StringEnumConverter());
                });

        // Register SignalR hub
        services.AddTransient<AuditLogHub>();
        services.AddSignalR();

        // CORS
        services.AddCors(options =>
        {
            // SetIsOriginAllowed accepts every origin, because AllowCredentials cannot be combined
            // with AllowAnyOrigin.
            options.AddPolicy("CORSPolicy", builder =>
            {
                builder.AllowAnyMethod()
                    .AllowAnyHeader()
                    .AllowCredentials()
                    .SetIsOriginAllowed(hosts => true);
            });
        });

        var test = bool.TryParse(_configuration[UtilsRsrc.AppHostTest], out var val) && val;
        if (!CurrentEnvironment.IsDevelopment() || test)
        {
            // The returned issuer, audiences, client id and secret configure the validation below.
            var applicationSetting = OpenIdDictApplicationGenerator.GetApplicationSettingByClientId("auditLog_server",
                test, _configuration[UtilsRsrc.AppHostConnectionString]);

            services
                .AddOpenIddict()
                .AddValidation(options =>
                {
                    options.SetIssuer(applicationSetting.Issuer);
                    options.AddAudiences([applicationSetting.Audiences]);

                    options.UseIntrospection()
                        .SetClientId(applicationSetting.ClientId)
                        .SetClientSecret(applicationSetting.ClientSecret);

                    options.UseSystemNetHttp();
                    options.UseAspNetCore();
                });

            // Makes OpenIddict validation the default scheme used by UseAuthentication.
            services.AddAuthentication("OpenIddict.Validation.AspNetCore");
            services.AddAuthorization();
        }

        // Register the audit log query background service
        services.AddHostedService<AuditLogQueryHostedService>();
        // One queue is shared by writers and the hosted service that reads it.
        services.AddSingleton<IAuditLogQueryQueue>(new AuditLogQueryQueue(100));
        // Singleton so the hosted service, which removes each finished query's token, shares the
        // dictionary its registrations were added to.
        services.AddSingleton<IAuditLogQueryCancellationRegistry, AuditLogQueryCancellationRegistry>();

        // Register the transform event queue services
        services.AddHostedService<TransformEventHostedService>();
        services.AddSingleton<ITransformEventQueue>(new TransformEventQueue(new Pelrobex.Utils.Messaging.Windows.MessageSystem().MessageQueueFactory));
        services.AddSingleton<ITransformEventCache>(new TransformEventCache(1000));
    }
}
