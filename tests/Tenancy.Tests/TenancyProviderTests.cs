/*
 * Checks how the tenant is found for a request. Strategies read the DataKey claim from the current
 * HTTP user or from a given principal, or they return a fixed value, and TenantProvider turns the
 * strategy's answer into a tenant with an Id. The tests expect the number before any dot in the
 * claim to name the tenant. A missing context, user or claim means no tenant. The last test wires
 * the strategy into an Autofac multitenant container, so services resolve from a lifetime scope
 * tagged with the claimed tenant.
 */
using System;
using System.Security.Claims;
using Autofac;
using Autofac.Multitenant;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Pelrobex.Tenancy.Providers;
using Xunit;

namespace Tenancy.Tests
{
    public class TenancyProviderTests
    {
        /// <summary>
        /// Any non-null authentication type makes the identity authenticated, and "test" is used
        /// only for that.
        /// </summary>
        private static ClaimsPrincipal User(params Claim[] claims) => new ClaimsPrincipal(new ClaimsIdentity(claims, "test"));

        private static HttpContextAccessor Request(ClaimsPrincipal user) =>
            new HttpContextAccessor { HttpContext = new DefaultHttpContext { User = user } };

        [Fact]
        public void TheClaimsStrategyTakesTheTenantFromTheDataKeyClaim()
        {
            var provider = new TenantProvider(new ClaimsBasedMultitenantStrategy(Request(User(new Claim("name", "x"), new Claim("DataKey", "7..")))));
            Assert.Equal(7, provider.GetTenant().Id);

            Assert.False(new ClaimsBasedMultitenantStrategy(Request(User(new Claim("name", "x")))).TryIdentifyTenant(out _));
            Assert.False(new ClaimsBasedMultitenantStrategy(new HttpContextAccessor { HttpContext = null }).TryIdentifyTenant(out _));
            // Two DataKey claims are not settled by picking one: identification throws
            // InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() =>
                new ClaimsBasedMultitenantStrategy(Request(User(new Claim("DataKey", "1"), new Claim("DataKey", "2")))).TryIdentifyTenant(out _));
        }

        [Fact]
        public void TheClaimsPrincipalStrategyReadsTheSameClaimFromAGivenUser()
        {
            Assert.Equal(12, new TenantProvider(new ClaimsPrincipalTenantStrategy(User(new Claim("DataKey", "12.")))).GetTenant().Id);
            Assert.False(new ClaimsPrincipalTenantStrategy(null).TryIdentifyTenant(out _));
        }

        [Fact]
        public void StaticAndCapturedStrategiesAlwaysNameTheirTenant()
        {
            Assert.Equal(1, new TenantProvider(new StaticMultitenantStrategy()).GetTenant().Id);
            Assert.Equal(42, new TenantProvider(new CapturedValueTenantStrategy(42)).GetTenant().Id);
            Assert.Equal(42, new CapturedValueTenantProvider(42).GetTenant().Id);
        }

        /// <summary>
        /// Has no members. It is registered per lifetime scope below, so its instance identity
        /// shows which scope served a request.
        /// </summary>
        private class TenantService
        {
        }

        [Fact]
        public void AMultitenantContainerResolvesFromTheScopeOfTheClaimedTenant()
        {
            // Joined as the internal services' Program and Startup join it.
            var services = new ServiceCollection();
            services.AddMultitenantStrategy();
            services.AddAutofacMultitenantRequestServices();
            var factory = new AutofacMultitenantServiceProviderFactory(container => new MultitenantContainer(container.ResolveMultitenantStrategy(), container));
            var builder = factory.CreateBuilder(services);
            builder.RegisterType<TenantService>().InstancePerLifetimeScope();
            var provider = factory.CreateServiceProvider(builder);
            var accessor = provider.GetRequiredService<IHttpContextAccessor>();

            // The claim is read from the accessor at each resolve, so changing HttpContext
            // switches tenant without building a new provider. Under tenant 5 the same
            // TenantService comes back from a scope tagged "5". With claim "6." a new instance
            // comes from a scope tagged "6".
            accessor.HttpContext = new DefaultHttpContext { User = User(new Claim("DataKey", "5")) };
            var first = provider.GetRequiredService<TenantService>();
            Assert.Same(first, provider.GetRequiredService<TenantService>());
            Assert.Equal("5", provider.GetRequiredService<ILifetimeScope>().Tag);

            accessor.HttpContext = new DefaultHttpContext { User = User(new Claim("DataKey", "6.")) };
            Assert.NotSame(first, provider.GetRequiredService<TenantService>());
            Assert.Equal("6", provider.GetRequiredService<ILifetimeScope>().Tag);
        }
    }
}
