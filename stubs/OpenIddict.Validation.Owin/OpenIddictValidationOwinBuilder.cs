// Stands in for OpenIddict.Validation.Owin (package not served): the OWIN integration's builder. There is no OWIN host
// under xsp4, so choosing it registers nothing; active authentication is kept as the option the site sets.
using Microsoft.Extensions.DependencyInjection;

namespace Microsoft.Extensions.DependencyInjection
{
    public static class OpenIddictValidationOwinExtensions
    {
        public static OpenIddictValidationOwinBuilder UseOwin(this OpenIddictValidationBuilder builder)
        {
            return new OpenIddictValidationOwinBuilder(builder.Services);
        }
    }

    public class OpenIddictValidationOwinBuilder
    {
        public OpenIddictValidationOwinBuilder(IServiceCollection services)
        {
            Services = services;
        }

        public IServiceCollection Services { get; }

        public bool ActiveAuthentication { get; private set; }

        public OpenIddictValidationOwinBuilder UseActiveAuthentication()
        {
            ActiveAuthentication = true;
            return this;
        }
    }
}
