/*
 * Registers a named CORS policy: the extension method adds CORS services with a policy under
 * POLICY_NAME, whose rules come from Configure, so other code can refer to the policy by that
 * constant.
 */
using Microsoft.AspNetCore.Cors.Infrastructure;
using Microsoft.Extensions.DependencyInjection;

namespace Pelrobex.Common.Extensions;

public static class CorsPolicyConfiguration
{
    public const string POLICY_NAME = "CORSPolicy";
    public static void Configure(CorsPolicyBuilder builder,string[] allowedOrigins)
    {
        builder.AllowAnyMethod().AllowAnyHeader();
        // A null or empty array adds no origins, leaving credentials off.
        if (allowedOrigins is not null && allowedOrigins.Length > 0)
        {
            // Credentials are enabled only together with explicit origins.
            builder.WithOrigins(allowedOrigins).AllowCredentials();
        }
    }
    public static IServiceCollection AddImanCorsPolicy(this IServiceCollection services,string[] allowedOrigins)
    {
        return services.AddCors(options =>
        {
            options.AddPolicy(CorsPolicyConfiguration.POLICY_NAME, builder =>
            {
                Configure(builder, allowedOrigins);
            });
        });
    }
}
