/*
 * Lets an external sign-in provider add itself to the authentication builder from configuration,
 * returning the builder so registrations can chain.
 */
using Microsoft.AspNetCore.Authentication;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Pelrobex.InternalServices.Authorisation;

public interface IExternalAuthProvider {
    AuthenticationBuilder AddProvider(IConfiguration       configuration,
                                      AuthenticationBuilder authenticationBuilder);
}
