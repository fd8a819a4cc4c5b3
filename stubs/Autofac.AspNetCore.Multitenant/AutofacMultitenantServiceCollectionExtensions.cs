// Stand-in for Autofac.AspNetCore.Multitenant's AddAutofacMultitenantRequestServices (the package is not
// served): each request's RequestServices become a scope of the tenant the strategy identifies for that
// request. The HTTP context accessor that tenant strategies read is registered here.
using System;
using System.Threading.Tasks;
using Autofac.Integration.AspNetCore.Multitenant;
using Autofac.Multitenant;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;

namespace Microsoft.Extensions.DependencyInjection
{
    public static class AutofacMultitenantServiceCollectionExtensions
    {
        public static IServiceCollection AddAutofacMultitenantRequestServices(this IServiceCollection services)
        {
            services.AddHttpContextAccessor();
            services.Insert(0, ServiceDescriptor.Transient<IStartupFilter, MultitenantRequestServicesStartupFilter>());
            return services;
        }
    }
}

namespace Autofac.Integration.AspNetCore.Multitenant
{
    internal class MultitenantRequestServicesStartupFilter : IStartupFilter
    {
        public Action<IApplicationBuilder> Configure(Action<IApplicationBuilder> next)
        {
            return app =>
            {
                app.UseMiddleware<MultitenantRequestServicesMiddleware>();
                next(app);
            };
        }
    }

    internal class MultitenantRequestServicesMiddleware
    {
        private readonly RequestDelegate _next;
        private readonly MultitenantServiceScopeFactoryAdapter _scopeFactory;

        public MultitenantRequestServicesMiddleware(RequestDelegate next, MultitenantContainer multitenantContainer)
        {
            _next = next;
            _scopeFactory = new MultitenantServiceScopeFactoryAdapter(multitenantContainer);
        }

        public async Task InvokeAsync(HttpContext context)
        {
            var requestServices = context.Features.Get<IServiceProvidersFeature>();
            var scope = _scopeFactory.CreateScope();
            try
            {
                context.Features.Set<IServiceProvidersFeature>(new ServiceProvidersFeature { RequestServices = scope.ServiceProvider });
                await _next(context);
            }
            finally
            {
                context.Features.Set(requestServices);
                if (scope is IAsyncDisposable asyncScope)
                {
                    await asyncScope.DisposeAsync();
                }
                else
                {
                    scope.Dispose();
                }
            }
        }
    }
}
