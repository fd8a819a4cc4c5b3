/*
 * Registers OpenIddict token validation that checks tokens by introspection against the configured
 * issuer, sending the client id and secret as introspection credentials. It also makes the
 * OpenIddict ASP.NET Core handler the default authentication scheme.
 */
using System;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.DependencyInjection;
using Pelrobex.Authorization.OpenIdDict.Utils;

namespace Pelrobex.Authorization.OpenIdDict.APISupport
{
    public static class OpenIdDictServiceExtensions
    {
        public static IServiceCollection AddCustomOpenIdDict(this IServiceCollection services, Action<OpenIdDictApplicationSetUp> configureOptions)
        {
            // Create an instance to hold the options
            var options = new OpenIdDictApplicationSetUp();
            // Call the configureOptions action to populate the options
            configureOptions(options);
            // The caller's action must fill Issuer, Audiences, ClientId and ClientSecret, because
            // each feeds a validation setting below.
            services.AddOpenIddict().AddValidation(validationOptions =>
            {
                validationOptions.SetIssuer(options.Issuer);
                validationOptions.AddAudiences(options.Audiences);

                validationOptions.UseIntrospection()
                        .SetClientId(options.ClientId)
                        .SetClientSecret(options.ClientSecret);

                validationOptions.UseSystemNetHttp();
                    validationOptions.UseAspNetCore();
            });

            // This scheme name matches the one the OpenIddict ASP.NET Core validation handler
            // registers, which makes it the default scheme for authorization.
            services.AddAuthentication("OpenIddict.Validation.AspNetCore");
            services.AddAuthorization();

            return services;
        }
    }
}
