/*
 * Registers an OpenAPI document and its generator in the service collection, and adds the document
 * endpoint and its browsing page to the request pipeline only when the host runs in the
 * Development environment. The two extension methods are used as a pair: the first during service
 * registration, the second while building the pipeline.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.OpenApi.Models;

namespace Pelrobex.Authorization.OpenIdDict.APISupport
{
    /// <summary>
    /// The OpenAPI description of an internal service and its page, offered in development only.
    /// </summary>
    public static class SwaggerServiceExtensions
    {
        public static IServiceCollection AddImanSwagger(this IServiceCollection services, string title)
        {
            services.AddEndpointsApiExplorer();
            services.AddSwaggerGen(options => options.SwaggerDoc("v1", new OpenApiInfo { Title = title, Version = "v1" }));

            return services;
        }

        public static IApplicationBuilder UseImanSwagger(this IApplicationBuilder app, IWebHostEnvironment environment)
        {
            // Outside Development neither the JSON document nor the UI page is served, though the
            // generator registered by AddImanSwagger stays in the container.
            if (environment.IsDevelopment())
            {
                app.UseSwagger();
                app.UseSwaggerUI();
            }

            return app;
        }
    }
}
