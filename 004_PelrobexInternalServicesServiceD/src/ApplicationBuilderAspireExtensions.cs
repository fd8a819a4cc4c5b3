using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Diagnostics.HealthChecks;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Hosting;

namespace Pelrobex.InternalServices.ServiceDefaults;

// Adds common ASP.NET Core middlewares
public static class ApplicationBuilderAspireExtensions
{
    /// <summary>
    /// Maps the /health and /alive endpoints only in Development; in other environments the builder
    /// is returned with nothing added.
    /// </summary>
    public static IApplicationBuilder UseAspireDefaultHealthChecks(this IApplicationBuilder app, IWebHostEnvironment env)
    {
        // Adding health checks endpoints to applications in non-development environments has security implications.
        // See https://aka.ms/dotnet/aspire/healthchecks for details before enabling these endpoints in non-development environments.
        if (env.IsDevelopment())
        {
            // UseEndpoints needs routing to be set up earlier in the pipeline for these mappings
            // to take effect.
            app.UseEndpoints(endpoints =>
            {
                // All health checks must pass for app to be considered ready to accept traffic after starting
                endpoints.MapHealthChecks("/health");
                
                // Only health checks tagged with the "live" tag must pass for app to be considered alive
                endpoints.MapHealthChecks("/alive", new HealthCheckOptions
                {
                    Predicate = r => r.Tags.Contains("live")
                });
            });
        }

        return app;
    }
}
