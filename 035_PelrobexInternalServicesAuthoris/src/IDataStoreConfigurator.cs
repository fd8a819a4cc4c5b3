/*
 * Contract for a storage backend: it registers the Identity stores and returns the builder, points
 * OpenIddict at its store, sets up object mapping and adds any further services.
 */
#nullable disable

using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Pelrobex.InternalServices.Authorisation;

public interface IDataStoreConfigurator {
    IdentityBuilder ConfigureIdentity(IConfiguration configuration, IServiceCollection services);
    OpenIddictBuilder ConfigureOpenIdDictStore(IConfiguration           configuration,
                                               OpenIddictBuilder builder);

    void ConfigureAutoMap(IServiceCollection                              services);

    void AddServices(IServiceCollection  services);
}
